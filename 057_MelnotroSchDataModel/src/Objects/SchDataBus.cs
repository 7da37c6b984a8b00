using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A bus: a polyline carrying several signals.
	/// </summary>
	public class SchDataBus : SchDataPolyline, Melnotro.Sch.Interfaces.Objects.ISchDataBus
	{
		public SchDataBus(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
