using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A harness connector with its harness entries.
	/// </summary>
	public class SchDataHarnessConnector : SchDataRectangularEntryContainer
	{
		public SchDataHarnessConnector(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
