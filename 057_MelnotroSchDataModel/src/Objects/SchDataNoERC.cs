using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A marker that keeps the electrical rule check quiet at its location.
	/// </summary>
	public class SchDataNoERC : SchDataGraphicalObject
	{
		public SchDataNoERC(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
