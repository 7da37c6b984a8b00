using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// An open line through a list of vertices, with shapes at its ends.
	/// </summary>
	public class SchDataPolyline : SchDataPolygon, ISchDataPolyline
	{
		public SchDataPolyline(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public TSize GetLineShapeSize() => lineShapeSize;

		public void SetLineShapeSize(TSize argValue) => lineShapeSize = argValue;

		private TSize lineShapeSize;
	}
}
