// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentThread: a comment thread as the host and the documents see it.

namespace Rt_Comments.Interfaces
{
    public interface ICommentThread
    {
        string GetThreadId();
        string GetEntityId();
        void SetEntityId(string value);
        void SetDocumentUniqueId(string value);
        void SetText(string value);
        int GetStatus();
        string GetText();
        string GetExtraProperty(string name);
        string GetAssignedToId();
        IUserProfile GetAssignedTo();
    }
}
