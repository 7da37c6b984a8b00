using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A note of a comment thread: a note that can be collapsed to its corner.
	/// </summary>
	public class SchDataCommentThreadNote : SchDataNote
	{
		public SchDataCommentThreadNote(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
