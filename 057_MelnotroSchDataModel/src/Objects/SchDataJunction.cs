using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The dot that joins crossing wires.
	/// </summary>
	public class SchDataJunction : SchDataGraphicalObject
	{
		public SchDataJunction(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
