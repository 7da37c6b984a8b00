using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The pin map of an implementation.
	/// </summary>
	public class SchDataImplementationMap : SchDataContainer
	{
		public SchDataImplementationMap(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
