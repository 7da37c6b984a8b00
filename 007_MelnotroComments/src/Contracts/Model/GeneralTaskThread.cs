/*
 * A comment thread flagged as a general task, created with an empty document id instead of null,
 * so it has no document.
 */
namespace Melnotro.Comments.Contracts.Model
{
    public class GeneralTaskThread : CommentThread
    {
        public GeneralTaskThread()
        {
            IsGeneralTask = true;
            DocumentUniqueId = string.Empty;
        }

        public override BaseCommentObject Clone()
        {
            var result = new GeneralTaskThread();

            result.CopyFrom(this);

            return result;
        }
    }
}
