/*
 * Declares the UI entry points for comments. They build the comment panel and open, move or close
 * popup dialogs for threads, new threads, detached threads, general tasks, notification settings
 * and restoring detached comments.
 */
using Melnotro.Comments.Contracts.Model;
using Rt_Comments.Interfaces;

namespace Melnotro.Comments.Contracts
{
    public interface ICommentUIService
    {
        DXP.ServerPanelForm CreateCommentPanel();

        /// <summary>
        /// x and y place the popup on screen, and the alignment and header arguments are optional.
        /// MoveActiveDialog and CloseActiveDialog later act on whichever dialog is active.
        /// </summary>
        void ShowCommentDialog(
                               CommentThread commentThread,
                               int x,
                               int y,
                               TPopupHorizontalAlignment horizontalAlignment = TPopupHorizontalAlignment.Default,
                               string headerText = null,
                               string headerTooltip = null);

        void ShowDetachedCommentDialog(CommentThread commentThread);

        void ShowCreateThreadDialog(CommentThread commentThread, int x, int y);

        void ShowNotificationSettingsDialog();

        void MoveActiveDialog(int x, int y);

        void CloseActiveDialog();

        void ShowRestoreDetachedCommentsDialog(DocumentIdentity document);

        void SetActiveCommentThreadKeepPopupPos(string managedProjectGuid, CommentThread thread);

        void ShowGeneralTaskDialog(CommentThread commentThread);
    }
}
