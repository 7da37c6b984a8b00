using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The type text of a harness connector.
	/// </summary>
	public class SchDataHarnessConnectorType : SchDataComplexText
	{
		public SchDataHarnessConnectorType(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
