using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The short slanted line joining a wire to a bus.
	/// </summary>
	public class SchDataBusEntry : SchDataLine, Melnotro.Sch.Interfaces.Objects.ISchDataBusEntry
	{
		public SchDataBusEntry(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
