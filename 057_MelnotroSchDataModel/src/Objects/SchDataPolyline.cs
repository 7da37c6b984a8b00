using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// An open line through a list of vertices.
	/// </summary>
	public class SchDataPolyline : SchDataGraphicalObject
	{
		public SchDataPolyline(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
