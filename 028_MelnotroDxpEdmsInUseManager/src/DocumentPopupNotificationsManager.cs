/*
 * Keeps one in-use popup per project document and shows it over the editor view of the matching
 * open document when another user edits that document. Two entry points create popups:
 * ShowDocumentEditingStarted finds the document by file name, and ShowDocumentBeingEdited finds it
 * by full path. Both store the popup in the shared notifications dictionary before handing it to
 * the popup service. Later events look the popup up by key to reposition it, re-show it when its
 * document becomes active, or close it. A close raised by the popup itself removes its entry
 * through the CloseRequested handler. Every GetKey overload builds the same "guid_relativePath"
 * string, so all of these paths reach the same entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Melnotro.Controls.Wpf.WindowPlacement;
using Melnotro.Dxp.Edms.InUseManager.Interfaces;
using Melnotro.Dxp.Edms.InUseManager.Model;
using Melnotro.Dxp.Edms.InUseManager.PopupNotifications;
using Melnotro.Dxp.Edms.InUseManager.Services;
using Melnotro.Dxp.Edms.PopupNotifications;
using Melnotro.Dxp.Classes;
using Melnotro.Sdk.DxpAppServer.Contracts.InUseService;
using Rt_EDMS;
using RT_ClientServerInterface;
using PopupNotification = Melnotro.Dxp.Edms.PopupNotifications.PopupNotification;
using PopupNotificationPlacement = Melnotro.Dxp.Edms.PopupNotifications.PopupNotificationPlacement;

using System.Threading.Tasks;

namespace Melnotro.Dxp.Edms.InUseManager
{
    public class DocumentPopupNotificationsManager : IDisposable
    {
        #region Fields

        /// <summary>
        /// Milliseconds that NotifyActiveDocumentChanged waits before re-showing a popup for the
        /// newly active document.
        /// </summary>
        private const int ActiveDocumentChangedDelay = 100;

        /// <summary>
        /// VCS notification code that NotifyDocumentVcsStatusChanged treats as a manual check-in;
        /// it closes the being-edited popup for that document.
        /// </summary>
        private const int ManualCheckInVcsCode = 1;

        private readonly IPopupNotificationsService popupNotificationsService = PopupNotificationsServiceFactory.Create();

        private readonly Logger log = new Logger();

        private readonly string currentUserGuid;        
        /// <summary>
        /// Maps a GetKey string to the popup for that document, with at most one popup per key;
        /// storing a new popup under a key overwrites the old entry.
        /// </summary>
        private readonly IDictionary<string, PopupNotification> notifications = new Dictionary<string, PopupNotification>();
        private readonly UsersService usersService;
        
        /// <summary>
        /// Dispatcher used to get back to the UI thread after the delay in
        /// NotifyActiveDocumentChanged.
        /// </summary>
        private readonly Dispatcher uiDispatcher;
        /// <summary>
        /// Last document reported active while popups existed. It is read on the UI thread only
        /// after the delay, so if several reports arrive within the delay, the latest one wins.
        /// </summary>
        private IServerDocument activeDocument;

        #endregion


        public DocumentPopupNotificationsManager(string currentUserGuid, UsersService usersService, Dispatcher uiDispatcher)
        {
            this.currentUserGuid = currentUserGuid;
            this.usersService = usersService;
            this.uiDispatcher = uiDispatcher;
        }

        public void ShowDocumentEditingStarted(RemoteDocumentState remoteDocumentState, DocumentEventArgs documentArgs)
        {
            // For example, project GUID "abc" and path "Sheets\A.SchDoc" give the key
            // "abc_Sheets\A.SchDoc".
            var key = GetKey(documentArgs);
            // An existing being-edited popup for this document is kept as is; a popup of any other
            // kind under this key is replaced further down.
            if (notifications.TryGetValue(key, out var notification))
            {
                var disposableNotification = notification as DocumentBeingEditedNotification;
                if (disposableNotification != null)
                {
                    return;
                }
            }

            // Only the file name is kept, so the open document is matched by name regardless of
            // folder; when two open files share a name, the first one enumerated is used.
            var docName = Path.GetFileName(documentArgs.DocumentRelativePath);

            // Picks the first usage that is an edit by someone other than the current user. A null
            // remote state also yields null, which is logged below.
            var otherEditor = remoteDocumentState?.Usages.FirstOrDefault(u => u.Action == RemoteUserAction.Edit
                                                                             && u.UserGuid != currentUserGuid);
            if (otherEditor == null)
            {
                log.Error("Attempt to send document in use notification. Empty other editor name. "
                    + $"ProjectGuid: {documentArgs.ProjectGuid}, "
                    + $"DocumentRelativePath: {documentArgs.DocumentRelativePath}");
                return;
            }

            // A user missing from the cache gets no popup and no log entry.
            var remoteUserInfo = usersService.GetUserFromCache(otherEditor.UserGuid);
            if (remoteUserInfo == null)
            {
                return;
            }                               

            var document = GetOpenDocuments().FirstOrDefault(x =>
            {
                // file can be external
                var docFileName = x.GetFileName();
                if (string.IsNullOrEmpty(docFileName))
                {
                    return false;
                }
            
                return Path.GetFileName(docFileName).Equals(docName, StringComparison.OrdinalIgnoreCase);
            });
            
            if (document == null)
            {
                return;
            }

            var documentView = GetDocumentEditorView(document);
            if (documentView == null)
            {
                return;
            }

            // The rectangle is computed on every call rather than once, so the popup can follow
            // the user marker as the view changes.
            Func<Rect> userRectGetter = () => GetInUseUserRect(documentView, remoteUserInfo.FullName);

            const PopupNotificationPlacement notificationPlacement = 
                PopupNotificationPlacement.AlignParentRightBottom;

            var popupNotification = new DocumentEditingStartedNotification(remoteUserInfo,
                RemoteUserAction.Edit, userRectGetter, notificationPlacement);

            // The popup is recorded before it is shown, so it stays under its key even when the
            // service declines to show it; OpenPopupIfNotShown can show it later.
            notifications[key] = popupNotification;

            ShowPopup(popupNotification, documentView);
        }

        /// <summary>
        /// Returns the first view that is not a panel, or null when the document has no such view.
        /// </summary>
        private IServerDocumentView GetDocumentEditorView(IServerDocument document)
        {
            // OnDocumentActivated view can return -1, so just try to get any non-panel view
            for (var i = 0; i < document.GetCount(); i++)
            {
                var view = document.GetView(i);
                if (!view.GetIsPanel())
                {
                    return view;
                }
            }

            return null;
        }

        private void OpenActiveDocumentPopupIfNeed()
        {
            if (activeDocument != null)
            {
                OpenPopupIfNotShown(activeDocument);
            }
        }

        private Rect GetInUseUserRect(IServerDocumentView view, string otherEditorName) 
        {
            var rt_Rect = DXP.GlobalVars.Client.GetGUIManager().GetInUseUserRect(view, otherEditorName);
            // The native Right and Bottom are converted to the width and height the Rect
            // constructor expects.
            return new Rect(rt_Rect.Left, rt_Rect.Top, rt_Rect.Right - rt_Rect.Left, rt_Rect.Bottom - rt_Rect.Top);
        }       

        /// <summary>
        /// The close handler is attached only when the service reports that the popup was shown; it
        /// is attached on each successful show.
        /// </summary>
        private void ShowPopup(PopupNotification notification, IServerDocumentView docView)
        {
            if (popupNotificationsService.ShowPopup(notification, docView))
            {
                notification.CloseRequested += NotificationCloseRequested;
            }
        }

        private void NotificationCloseRequested(PopupNotification notification)
        {
            // Finds the entry that holds this popup. When no entry does, the default pair has a
            // null Key and nothing changes.
            var key = notifications.FirstOrDefault(x => x.Value == notification).Key;
            if (key != null)
            {
                notification.CloseRequested -= NotificationCloseRequested;
                notifications.Remove(key);
            }
        }

        /// <summary>
        /// Closes and forgets the popup for this project and remote document. A missing state, or
        /// no popup under the key, leaves everything unchanged.
        /// </summary>
        public void ClosePopup(LocalProjectState localProjectState, RemoteDocumentState remoteDocumentState,
            IDocumentNotification documentNotification) 
        {
            if (localProjectState == null || remoteDocumentState == null)
            {
                return;
            }

            var key = GetKey(localProjectState, remoteDocumentState);
            if (notifications.TryGetValue(key, out var notification))
            {
                notification.CloseCommand.Execute(null);
                notifications.Remove(key);
            }
        }
        
        /// <summary>
        /// Re-shows a stored popup for an open document when the service reports it is not visible.
        /// The key is rebuilt from the project found for the document's full path plus the path
        /// relative to that project's folder, so it equals the key used when the popup was created.
        /// </summary>
        public void OpenPopupIfNotShown(IServerDocument document) 
        {
            var view = GetDocumentEditorView(document);
            if (view == null)
            {
                return;
            }

            var dxpHelper = new DxpHelper();
            var localProjectState = dxpHelper.GetProjectStateByDocument(document.GetFileName());
            if (localProjectState == null)
            {
                return;
            }
            if (!Utility.TryGetDocumentRelativePath(document.GetFileName(), localProjectState.ProjectFolder,
                    out var documentRelativePath, out var _))
            {
                return;
            }

            var key = GetKey(localProjectState, documentRelativePath);
            if (notifications.TryGetValue(key, out var notification) == false)
            {
                return;
            }
            
            if (popupNotificationsService.IsShown(notification))
            {
                return;
            }

            ShowPopup(notification, view);
        }

        /// <summary>
        /// Works like the editing-started path, but matches the open document by full path and
        /// takes the key from the remote document's relative path. NotifyDocumentVcsStatusChanged
        /// later matches against the full path stored in this popup.
        /// </summary>
        public void ShowDocumentBeingEdited(LocalProjectState localProjectState, RemoteDocumentState remoteDocumentState,
            LocalDocumentState localDocumentState, RemoteUsageInfo otherEditor)
        {
            if (localProjectState == null || remoteDocumentState == null || localDocumentState == null)
            {
                return;
            }

            // As in the editing-started path, no popup is shown when the user is not cached.
            var remoteUserInfo = usersService.GetUserFromCache(otherEditor.UserGuid);
            if (remoteUserInfo == null)
            {
                return;
            }

            var document = GetOpenDocuments().FirstOrDefault(x => string.Equals(x.GetFileName(),
                localDocumentState.FullPath, StringComparison.OrdinalIgnoreCase));
            if (document == null)
            {
                return;
            }

            var documentView = GetDocumentEditorView(document);
            if (documentView == null)
            {
                return;
            }

            Func<Rect> userRectGetter = () => GetInUseUserRect(documentView, remoteUserInfo.FullName);

            const PopupNotificationPlacement notificationPlacement = PopupNotificationPlacement.AlignParentRightBottom;

            var docKind = document.GetKind();
            
            var popupNotification = new DocumentBeingEditedNotification(remoteUserInfo,
                RemoteUserAction.Edit, docKind, localDocumentState.FullPath, userRectGetter, notificationPlacement);

            var key = GetKey(localProjectState, remoteDocumentState);
            notifications[key] = popupNotification;

            ShowPopup(popupNotification, documentView);
        }

        /// <summary>
        /// Waits briefly, then, on the UI thread, re-shows any stored popup for the active
        /// document. When no popups are stored, it returns without recording the document.
        /// </summary>
        public async void NotifyActiveDocumentChanged(IServerDocument serverDocument)
        {
            if (!notifications.Any())
            {
                return;
            }
            activeDocument = serverDocument;

            await Task.Delay(ActiveDocumentChangedDelay);
            // Invoke runs OpenActiveDocumentPopupIfNeed on the dispatcher thread and blocks until
            // it finishes.
            uiDispatcher.Invoke(OpenActiveDocumentPopupIfNeed);
        }

        /// <summary>
        /// Keeps a popup only while the in-use state still lists the popup's user with the same
        /// action.
        /// </summary>
        internal void NotifyDocumentUserChanged(string projectGuid, string documentRelativePath,
            IEDMS_InUseDocumentState inUseState)
        {
            var key = GetKey(projectGuid, documentRelativePath);
            if (notifications.TryGetValue(key, out var notification) == false)
            {
                return;
            }

            var documentNotification = notification as IDocumentPopupNotification;
            if (documentNotification == null)
            {
                return;
            }
            
            var userStates = inUseState?.GetUserStates().GetEnumerable();
            // Users are matched by email and action. A null state, a null user list or no match
            // closes the popup; otherwise the popup is repositioned.
            if (userStates == null || !userStates.Any(x => x.GetEmail() == documentNotification.RemoteUserInfo.EMail &&
                                     (RemoteUserAction)x.GetAction() == documentNotification.RemoteAction))
            {
                notification.CloseCommand.Execute(null);
                return;
            }

            popupNotificationsService.UpdatePosition(notification);
        }

        /// <summary>
        /// On a manual check-in, closes and removes the first being-edited popup whose stored path
        /// equals documentPath, ignoring case. Other codes, and notifications that are not VCS
        /// notifications, do nothing.
        /// </summary>
        public void NotifyDocumentVcsStatusChanged(string documentPath, INotification documentNotification)
        {
            var vcsDocumentNotification = documentNotification as IVCSNotification;
            if (vcsDocumentNotification?.GetCode() == ManualCheckInVcsCode)
            {
                var selectedNotification = notifications.FirstOrDefault(x =>
                    x.Value is DocumentBeingEditedNotification disposableNotification &&
                    disposableNotification.DocumentPath.Equals(documentPath, StringComparison.OrdinalIgnoreCase));
                var notificationKey = selectedNotification.Key;
                if (notificationKey != null)
                {
                    selectedNotification.Value.CloseCommand.Execute(null);
                    notifications.Remove(notificationKey);
                }
            }
        }

        /// <summary>
        /// Walks every server module and its documents lazily, so a FirstOrDefault caller stops
        /// enumerating at the first match.
        /// </summary>
        private IEnumerable<IServerDocument> GetOpenDocuments()
        {
            var client = DXP.GlobalVars.Client;
            for (var i = 0; i < client.GetCount(); i++){
                var serverModule = client.GetServerModule(i);
                for (var j = 0; j < serverModule.GetDocumentCount(); j++){
                    yield return serverModule.GetDocuments(j);
                }
            }
        }
        
        private string GetKey(DocumentEventArgs documentEventArgs)
        {
            return $"{documentEventArgs.ProjectGuid}_{documentEventArgs.DocumentRelativePath}";
        }

        private string GetKey(LocalProjectState localProjectState, RemoteDocumentState remoteDocumentState)
        {
            return $"{localProjectState.ProjectGuid}_{remoteDocumentState.RelativePath}";
        }

        private string GetKey(LocalProjectState localProjectState, string relativePath)
        {
            return $"{localProjectState.ProjectGuid}_{relativePath}";
        }

        private string GetKey(string projectGuid, string relativePath)
        {
            return $"{projectGuid}_{relativePath}";
        }
        
        /// <summary>
        /// Resets the popup service; the notifications dictionary itself is not touched.
        /// </summary>
        public void Dispose()
        {
            popupNotificationsService.Reset();
        }
    }
}
