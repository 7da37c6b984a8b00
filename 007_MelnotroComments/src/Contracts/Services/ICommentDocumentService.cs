/*
 * Connects comment threads to open documents. It places comments and freehand drawings, sets the
 * active thread with or without a popup, and takes Handle calls for document and project changes
 * such as rename, activation, save and close. Three events report drawing-item placement, document
 * renames and document activation. RaiseDrawingItemPlaceProcessEvent lets callers raise the first
 * of these events.
 */
using Melnotro.Comments.Contracts.Events;
using Melnotro.Comments.Contracts.Model;

namespace Melnotro.Comments.Contracts.Services
{
    public interface ICommentDocumentService
    {
        event System.EventHandler<DrawingItemPlaceProcessEventArgs> DrawingItemPlaceProcessEvent;
        void RaiseDrawingItemPlaceProcessEvent(DrawingItemPlaceProcessEventArgs args);

        event System.EventHandler<DocumentNameChangedEventArgs> DocumentNameChanged;

        event System.EventHandler<DocumentActivatedEventArgs> DocumentActivated;

        void SetActiveCommentThread(string managedProjectGuid, CommentThread thread, bool showPopup);
        /// <summary>
        /// This overload places the popup at explicit X and Y coordinates instead of taking a
        /// showPopup flag.
        /// </summary>
        void SetActiveCommentThread(string managedProjectGuid, CommentThread thread, int popupX, int popupY);
        void ReleaseTemporaryThreadIfNeeded(string threadId);

        /// <summary>
        /// CanPlaceComment and DoPlaceComment take the same parameters string, so a caller can
        /// check with one before acting with the other.
        /// </summary>
        bool CanPlaceComment(string parameters);
        bool DoPlaceComment(string parameters);

        void DoAddFreehand(CommentThread thread);

        void RemoveFreehandFromThread(CommentThread thread);

        bool FreehandDrawingSupported(CommentThread thread);

        void HandleDocumentNameChanged(string oldDocumentFullName, string newDocumentFullName);

        void HandleDocumentActivating(IDocumentInfo documentInfo);

        void HandleDocumentClosed(IDocumentInfo documentInfo);

        void HandleProjectClosing(IProjectInfo projectInfo);

        void HandleProjectChangedAfterMakeOnline();

        void HandleDocumentSaved(IDocumentInfo documentInfo);
    }
}
