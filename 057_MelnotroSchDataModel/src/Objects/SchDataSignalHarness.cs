using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A harness: a polyline carrying grouped signals.
	/// </summary>
	public class SchDataSignalHarness : SchDataPolyline, Melnotro.Sch.Interfaces.Objects.ISchDataSignalHarness
	{
		public SchDataSignalHarness(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
