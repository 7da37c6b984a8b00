using System;
using System.Linq;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils
{
	/// <summary>
	/// Helpers for objects that show where their net continues on other sheets (ports, sheet
	/// entries and off-sheet connectors).
	/// </summary>
	public static class CrossReferenceObjectUtils
	{
		/// <summary>
		/// The places the object's cross reference names, one a line: "Sheet2[3B], Sheet5[2C]"
		/// gives "Sheet2[3B]" and "Sheet5[2C]" on two lines. An object without a cross reference
		/// gives an empty string.
		/// </summary>
		public static string GetCrossRefObjectsInfo(ISchCrossReferenceObject crossReferenceObject)
		{
			string crossRef = crossReferenceObject?.GetState_CrossRef() ?? string.Empty;
			return string.Join("\r\n", crossRef.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(reference => reference.Trim())
				.Where(reference => reference.Length != 0));
		}
	}
}
