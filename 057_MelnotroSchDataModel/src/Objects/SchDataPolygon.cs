using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A closed polygon.
	/// </summary>
	public class SchDataPolygon : SchDataGraphicalObject
	{
		public SchDataPolygon(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
