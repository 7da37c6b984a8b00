// Stand-in for the host's interop interface Rt_Comments.Interfaces.ICommentService: the comments plug-in's service the documents call.

namespace Rt_Comments.Interfaces
{
    public interface ICommentService
    {
        void ShowCommentThreadPopup(string managedProjectGuid, string threadId, int x, int y);
        void ShowCommentThreadPopupEx(string managedProjectGuid, string threadId, int x, int y, TPopupHorizontalAlignment horizontalAlignment, string headerText, string headerTooltip);
        void CloseActiveCommentThreadPopup();
    }
}
