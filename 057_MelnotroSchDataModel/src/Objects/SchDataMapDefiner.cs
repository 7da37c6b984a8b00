using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// One pin-to-model-pin entry of an implementation map.
	/// </summary>
	public class SchDataMapDefiner : SchDataContainer
	{
		public SchDataMapDefiner(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
