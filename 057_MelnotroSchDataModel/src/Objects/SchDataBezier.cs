using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A curve through the control points of its vertex list.
	/// </summary>
	public class SchDataBezier : SchDataPolyline
	{
		public SchDataBezier(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
