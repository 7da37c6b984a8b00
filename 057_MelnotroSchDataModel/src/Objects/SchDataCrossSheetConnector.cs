using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A power-style symbol that joins a net to the same net on other sheets.
	/// </summary>
	public class SchDataCrossSheetConnector : SchDataPower, Melnotro.Sch.Interfaces.Objects.ISchDataCrossSheetConnector
	{
		public SchDataCrossSheetConnector(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// A copy of the given object.
		/// </summary>
		public SchDataCrossSheetConnector(SchDataCrossSheetConnector source) : base(source)
		{
		}
	}
}
