// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentService: the comments plug-in's service the documents call.

namespace Rt_Comments.Interfaces
{
    public interface ICommentService
    {
        void ShowCommentThreadPopup(string managedProjectGuid, string threadId, int x, int y);
        void ShowCommentThreadPopupEx(string managedProjectGuid, string threadId, int x, int y, TPopupHorizontalAlignment horizontalAlignment, string headerText, string headerTooltip);
        void CloseActiveCommentThreadPopup();
        bool CommentingAvailable(RT_ClientServerInterface.IDXPProject dxpProject, string documentUniqueId, string documentName, out string message);
        ICommentThreadGraphical CreateCommentThreadGraphical();
        void AddCommentThread(ICommentThread commentThread, uint bitmap);
        ICommentThreadList GetDocumentCommentThreads(string managedProjectGuid, string documentUniqueId);
        int GetCommentThreadsCount(string managedProjectGuid, bool includeNew);
    }
}
