using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A comment thread's marker on a sheet, at its location.
	/// </summary>
	public class SchDataCommentThread : SchDataGraphicalObject
	{
		public SchDataCommentThread(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
