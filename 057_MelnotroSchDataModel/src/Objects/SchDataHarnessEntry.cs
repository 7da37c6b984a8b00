using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// One entry of a harness connector.
	/// </summary>
	public class SchDataHarnessEntry : SchDataBasicEntry, Melnotro.Sch.Interfaces.Objects.ISchDataHarnessEntry
	{
		public SchDataHarnessEntry(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
