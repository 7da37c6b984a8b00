using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The list of a component's implementations (models).
	/// </summary>
	public class SchDataImplementationList : SchDataContainer
	{
		public SchDataImplementationList(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
