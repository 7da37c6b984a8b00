using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A marker placed where a check found an error.
	/// </summary>
	public class SchDataErrorMarker : SchDataGraphicalObject
	{
		public SchDataErrorMarker(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
