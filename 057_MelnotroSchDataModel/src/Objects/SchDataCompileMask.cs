using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A rectangle whose contents the compiler skips.
	/// </summary>
	public class SchDataCompileMask : SchDataRectangle
	{
		public SchDataCompileMask(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
