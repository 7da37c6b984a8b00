// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentedDocument2: a document that shows comment threads.

namespace Rt_Comments.Interfaces
{
    public interface ICommentedDocument2
    {
        void AddCommentThread(ICommentThread thread);
        void RemoveCommentThread(string threadId);
        bool IsCommentThreadAdded(string threadId);
        void UpdateCommentThread(ICommentThread thread);
        void SetCommentThreads(ICommentThreadList threads);
        void ClearCommentThreads();
        void SetActiveCommentThread(string threadId, bool showPopup);
        void SetActiveCommentThreadShowPopup(string threadId, int popupX, int popupY);
    }
}
