using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// One implementation (model) of a component, with its parameters.
	/// </summary>
	public class SchDataImplementation : SchDataContainer
	{
		public SchDataImplementation(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
