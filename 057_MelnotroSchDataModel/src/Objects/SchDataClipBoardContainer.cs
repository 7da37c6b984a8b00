using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The data object of the clipboard container: no fields of its own, only the copied objects
	/// as children.
	/// </summary>
	public class SchDataClipBoardContainer : SchDataGraphicalObject
	{
		public SchDataClipBoardContainer(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
