using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The designator parameter of a component.
	/// </summary>
	public class SchDataDesignator : SchDataParameter, ISchDataDesignator
	{
		public SchDataDesignator(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
