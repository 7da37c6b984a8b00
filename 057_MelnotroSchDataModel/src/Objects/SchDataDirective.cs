using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A directive placed on the sheet.
	/// </summary>
	public class SchDataDirective : SchDataGraphicalObject
	{
		public SchDataDirective(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
