/*
 * Keeps the comment threads shown on the focused document in step with the per-project comment
 * providers. Host document and project events and app-service connection events come in here.
 * Thread and filter changes relayed by CommentDocumentObserver either patch the focused document
 * directly or only mark other documents Outdated. UpdateFocusedDocumentComments reloads the
 * focused document asynchronously when its state is not Actual. CommentedDocumentInfo then applies
 * the result either through the document's comment interface or by sending named commands to its
 * server view. One temporary-thread field tracks a thread injected only to make it active, so that
 * thread can be removed again later.
 */
namespace Melnotro.Comments.ServerModule.DocumentComments
{
    using Melnotro.Comments.Contracts;
    using Melnotro.Comments.Contracts.DataProvider;
    using Melnotro.Comments.Contracts.Events;
    using Melnotro.Comments.Contracts.Model;
    using Melnotro.Comments.Contracts.Services;
    using Melnotro.Comments.Helpers;
    using Rt_Comments.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;

    internal class CommentDocumentService : ICommentDocumentService
    {
        /// <summary>
        /// This module name is also the target prefix of the suppression command sent around
        /// creating a missing BOM document in PrepareActiveCommentThread.
        /// </summary>
        private const string ActiveBomServerModuleName = "ActiveBOM";
        private const string DraftsmanServerModuleName = "PcbDrawing";

        /// <summary>
        /// These commands go to a server view when a document has no comment interface of its own.
        /// The update command is also the one queried to decide whether a view can show comments at
        /// all.
        /// </summary>
        private const string UpdateDocumentCommentsCommand = "UpdateDocumentComments";
        private const string ClearCommentThreadsCommand = "ClearCommentThreads";
        private const string CreateCommentThreadCommand = "CreateCommentThread";
        private const string SetActiveCommentThreadCommand = "SetActiveCommentThread";

        /// <summary>
        /// Checked against the module name of the current view's owner document before a
        /// place-comment command is sent.
        /// </summary>
        private static readonly string[] SupportedServerModules = { "PCB", "SCH", DraftsmanServerModuleName, ActiveBomServerModuleName };

        private readonly ICurrentContextActionScheduler actionScheduler;
        private readonly ICommentServiceInternal commentService;
        private readonly IUserManagerService userManagerService;
        private readonly RT_LoggerInterfaces.ILogger logger;
        /// <summary>
        /// Owns the per-document CommentsState and LocalDocumentCommentsState records and relays
        /// the providers' thread and filter changes to the handlers here.
        /// </summary>
        private readonly CommentDocumentObserver observer;
        /// <summary>
        /// Holds at most one thread that was added only so it could be made active.
        /// ReleaseTemporaryThreadIfNeeded clears it and removes the thread again.
        /// </summary>
        private ThreadPath temporaryThread;

        public CommentDocumentService(
            ICurrentContextActionScheduler actionScheduler, ICommentServiceInternal commentService,
            ICommentAppService commentAppService, IUserManagerService userManagerService)
        {
            this.actionScheduler = actionScheduler;
            this.commentService = commentService;
            this.userManagerService = userManagerService;

            this.logger = DXP.GlobalVars.ClientApi.GetLogManager().GetDefaultLogger();

            this.observer = new CommentDocumentObserver(commentService);
            this.observer.ThreadChangedEvent += this.ThreadChangedHandler;
            this.observer.FilterChangedEvent += this.FilterChangedHandler;

            commentAppService.PortalConnectionChanged += this.PortalConnectionChangedHandler;
            commentAppService.ServerConnectionChanged += this.ServerConnectionChangedHandler;
        }

        /// <summary>
        /// Starts false and is only ever set to true, when a portal or server connection reports
        /// connected. A later disconnect leaves it true. Activation, rename and close handling stay
        /// inert until then.
        /// </summary>
        private bool IsActive { get; set; }

        public event EventHandler<DocumentNameChangedEventArgs> DocumentNameChanged;

        /// <summary>
        /// Raises DocumentNameChanged only while the host is not quitting and after a connection
        /// has activated the service.
        /// </summary>
        public void HandleDocumentNameChanged(string oldDocumentFullName, string newDocumentFullName)
        {
            if (DXP.GlobalVars.Client.IsQuitting())
            {
                return;
            }

            if (!this.IsActive)
            {
                return;
            }

            this.DocumentNameChanged?.Invoke(this, new DocumentNameChangedEventArgs(oldDocumentFullName, newDocumentFullName));
        }

        public event EventHandler<DocumentActivatedEventArgs> DocumentActivated;

        public event EventHandler<DrawingItemPlaceProcessEventArgs> DrawingItemPlaceProcessEvent;

        public void RaiseDrawingItemPlaceProcessEvent(DrawingItemPlaceProcessEventArgs args)
        {
            this.DrawingItemPlaceProcessEvent?.Invoke(this, args);
        }

        private void PortalConnectionChangedHandler(object sender, ConnectionChangedArgs args)
        {
            if (DXP.GlobalVars.Client.IsQuitting())
            {
                return;
            }

            this.IsActive = this.IsActive || args.IsConnected;

            // Only a successful connection triggers a reload of the focused document. A disconnect
            // causes no change to the document here.
            if (args.IsConnected)
            {
                this.UpdateFocusedDocumentComments();
            }
        }

        private void ServerConnectionChangedHandler(object sender, ConnectionChangedArgs args)
        {
            if (DXP.GlobalVars.Client.IsQuitting())
            {
                return;
            }

            this.IsActive = this.IsActive || args.IsConnected;

            if (args.IsConnected)
            {
                this.UpdateFocusedDocumentComments();
            }
        }

        /// <summary>
        /// Listeners to DocumentActivated run before the focused document is reloaded. The reload
        /// itself stops early when that document's state is already Actual.
        /// </summary>
        public void HandleDocumentActivating(IDocumentInfo documentInfo)
        {
            if (DXP.GlobalVars.Client.IsQuitting())
            {
                return;
            }

            if (!this.IsActive)
            {
                return;
            }

            this.DocumentActivated?.Invoke(this, new DocumentActivatedEventArgs(documentInfo));
            this.UpdateFocusedDocumentComments();
        }

        /// <summary>
        /// Drops the observer's state records for the closed document, so later thread events no
        /// longer find it and skip it.
        /// </summary>
        public void HandleDocumentClosed(IDocumentInfo documentInfo)
        {
            if (!this.IsActive || documentInfo == null)
            {
                return;
            }

            this.observer.UnregisterDocument(documentInfo);
        }

        /// <summary>
        /// Only projects with a managed project GUID have observer states and a provider. Their
        /// state records are dropped before the provider is destroyed.
        /// </summary>
        public void HandleProjectClosing(IProjectInfo projectInfo)
        {
            if (string.IsNullOrEmpty(projectInfo?.ManagedProjectGUID))
            {
                return;
            }

            this.observer.UnregisterProject(projectInfo);
            this.commentService.DestroyProvider(projectInfo);
        }

        public void HandleProjectChangedAfterMakeOnline()
        {
            this.UpdateFocusedDocumentComments();
        }

        /// <summary>
        /// The sender must be the project provider that raised the change, or the cast throws. A
        /// Remove carrying NotifyDocumentClearedEventArgs wipes a whole document, while any other
        /// Remove goes thread by thread. Actions not listed here are ignored.
        /// </summary>
        private void ThreadChangedHandler(object sender, NotifyThreadChangedEventArgs args)
        {
            var provider = (IProjectCommentServiceInternal)sender;

            switch (args.Action)
            {
                case NotifyThreadChangedAction.Add:
                    this.HandleAddThreads(provider, args.NewThreads);
                    break;
                case NotifyThreadChangedAction.Remove:
                    if (args is NotifyDocumentClearedEventArgs arguments)
                    {
                        this.HandleRemoveDocument(provider, arguments.Document);
                    }
                    else
                    {
                        this.HandleRemoveThreads(provider, args.OldThreads);
                    }

                    break;
                case NotifyThreadChangedAction.Update:
                    this.HandleUpdateThreads(provider, args.NewThreads);
                    break;
                // Reset and Invalidate both mark every document of the project Outdated and then
                // reload the focused document.
                case NotifyThreadChangedAction.Reset:
                    this.HandleResetThreads(provider);
                    break;
                case NotifyThreadChangedAction.Invalidate:
                    this.HandleInvalidateThreads(provider);
                    break;
            }
        }

        private void FilterChangedHandler(object sender, FilterChangedEventArgs args)
        {
            this.OnProviderContentChanged((IProjectCommentServiceInternal)sender);
        }

        /// <summary>
        /// Threads for the focused document are pushed into it at once, and its local state becomes
        /// Loaded. Threads for any other registered document only mark that document Outdated, so
        /// it reloads when it is next activated. Threads whose document is undefined are skipped.
        /// </summary>
        private void HandleAddThreads(IProjectCommentServiceInternal provider, IEnumerable<CommentThread> threads)
        {
            var focusedDocument = this.GetFocusedCommentedDocument();

            foreach (var thread in threads)
            {
                if (!thread.Document.IsDefined)
                {
                    continue;
                }

                if (focusedDocument?.IsCommentedBy(thread) == true)
                {
                    focusedDocument.AddCommentThread(thread, provider.ProjectInfo, this.userManagerService);
                    this.observer.GetDocumentStates(focusedDocument.DocumentInfo, true).LocalDocumentCommentsState =
                        LocalDocumentCommentsState.Loaded;
                }
                else
                {
                    // This is null when the observer never registered that document. In that case
                    // nothing is recorded, and the document loads from scratch when it is focused.
                    var documentStates = this.observer.FindDocumentStates(provider.ProjectInfo, thread.Document);
                    if (documentStates != null)
                    {
                        documentStates.CommentsState = CommentsState.Outdated;
                    }
                }
            }
        }

        /// <summary>
        /// Clears a whole document after the provider dropped all of its threads. Unregistered
        /// documents are ignored. The document is resolved through the project GUID, so it need not
        /// be the focused one.
        /// </summary>
        private void HandleRemoveDocument(IProjectCommentServiceInternal provider, DocumentIdentity documentId)
        {
            var documentStates = this.observer.FindDocumentStates(provider.ProjectInfo, documentId);
            if (documentStates == null)
            {
                return;
            }

            var document = provider.ProjectInfo.ManagedProjectGUID.FindDocument(documentId);
            var commentedDocument = this.GetCommentedDocument(document);

            this.ClearDocumentComments(commentedDocument, documentStates);
        }

        /// <summary>
        /// Mirrors HandleAddThreads. Removal on the focused document is immediate, while any other
        /// known document is only marked Outdated.
        /// </summary>
        private void HandleRemoveThreads(IProjectCommentServiceInternal provider, IEnumerable<CommentThread> threads)
        {
            var focusedDocument = this.GetFocusedCommentedDocument();

            foreach (var thread in threads)
            {
                if (!thread.Document.IsDefined)
                {
                    continue;
                }

                if (focusedDocument?.IsCommentedBy(thread) == true)
                {
                    focusedDocument.RemoveCommentThread(thread.Guid);
                }
                else
                {
                    var documentStates = this.observer.FindDocumentStates(provider.ProjectInfo, thread.Document);
                    if (documentStates != null)
                    {
                        documentStates.CommentsState = CommentsState.Outdated;
                    }
                }
            }
        }

        private void HandleUpdateThreads(IProjectCommentServiceInternal provider, IEnumerable<CommentThread> threads)
        {
            var focusedDocument = this.GetFocusedCommentedDocument();

            foreach (var thread in threads)
            {
                if (!thread.Document.IsDefined)
                {
                    continue;
                }

                if (focusedDocument?.IsCommentedBy(thread) == true)
                {
                    // A thread that no longer passes the provider filter, or whose project hides
                    // comments on documents, is removed. The exception is a thread where
                    // IsLockedByActiveDialog is true: it skips removal and falls through to be
                    // updated in place, so it stays visible.
                    if (!provider.Filter(thread) || !provider.ShowCommentsOnDocument)
                    {
                        if (!thread.IsLockedByActiveDialog)
                        {
                            focusedDocument.RemoveCommentThread(thread.Guid);
                            continue;
                        }
                    }

                    // For documents handled through a server view, IsCommentThreadAdded always
                    // reports true. They therefore take this branch, which sends the view-wide
                    // update command.
                    if (focusedDocument.IsCommentThreadAdded(thread.Guid))
                    {
                        // The document's copy is replaced by a freshly built adapter that carries
                        // the thread, its project info and the user lookup service.
                        var updatedCommentThread = Adapters.CommentThreadListAdapter.CommentThreadAdapterFactory(thread, provider.ProjectInfo, this.userManagerService);
                        focusedDocument.UpdateCommentThread(updatedCommentThread);
                    }
                    else
                    {
                        focusedDocument.AddCommentThread(thread, provider.ProjectInfo, this.userManagerService);
                    }
                }
                else
                {
                    var documentStates = this.observer.FindDocumentStates(provider.ProjectInfo, thread.Document);
                    if (documentStates != null)
                    {
                        documentStates.CommentsState = CommentsState.Outdated;
                    }
                }
            }
        }

        private void HandleResetThreads(IProjectCommentServiceInternal provider)
        {
            this.OnProviderContentChanged(provider);
        }

        private void HandleInvalidateThreads(IProjectCommentServiceInternal provider)
        {
            this.OnProviderContentChanged(provider);
        }

        /// <summary>
        /// Used for filter, reset and invalidate events. It first copies the workspace project's
        /// shared-with-me flag into the current project when the two differ. It then marks every
        /// registered document of the provider's project Outdated. Because the focused document is
        /// now Outdated too, the reload below is not cut short by the Actual check.
        /// </summary>
        private void OnProviderContentChanged(IProjectCommentServiceInternal provider)
        {
            if (this.commentService.CurrentProject != null)
            {
                var project = this.commentService.CurrentProject.ManagedProjectGUID.GetProjectByManagedProjectGuid();
                // This is null when the workspace has no project for the GUID or no project info
                // for it. The flag is then left as it is.
                var shared = project?.GetProjectInfo()?.IsSharedWithMe;
                if (shared != null && shared != this.commentService.CurrentProject.IsSharedWithMe)
                {
                    this.commentService.CurrentProject.UpdateIsSharedWithMe((bool)shared);
                }
            }

            foreach (var documentInfo in this.observer.GetProjectDocumentsStates(provider.ProjectInfo))
            {
                documentInfo.CommentsState = CommentsState.Outdated;
            }

            this.UpdateFocusedDocumentComments();
        }

        /// <summary>
        /// Returns false when there is no current view. Otherwise it returns true only when the
        /// view's owner document belongs to one of the SupportedServerModules.
        /// </summary>
        private bool PlaceCommentSupported()
        {
            var view = DXP.GlobalVars.Client.GetCurrentView();
            if (view == null)
            {
                return false;
            }

            var doc = view.GetOwnerDocument();
            var moduleName = doc.GetServerModule().GetModuleName();
            return SupportedServerModules.Contains(moduleName);
        }

        /// <summary>
        /// Asks the first view of the thread's document whether the create-thread command accepts
        /// the freehand kind. Returns false when the document cannot be found or has no views.
        /// </summary>
        public bool FreehandDrawingSupported(CommentThread thread)
        {
            var doc = thread.EntityId.FindDocument(thread.Document);
            if (doc == null)
            {
                return false;
            }

            var serverDoc = doc.DM_ServerDocument();
            if (serverDoc == null || serverDoc.GetCount() == 0)
            {
                return false;
            }

            var view = serverDoc.GetView(0);
            var data = "Kind=Freehand";
            return DxpHelper.SupportsCommand(view, CreateCommentThreadCommand, data);
        }

        public bool CanPlaceComment(string parameters)
        {
            return DxpHelper.GetIsCommandEnabled(DXP.GlobalVars.Client.GetCurrentView(), CreateCommentThreadCommand, parameters);
        }

        /// <summary>
        /// Sends the create-thread command to the current view only for supported modules, with a
        /// null parameter string sent as empty. Returns the result of the send, or false when the
        /// module is unsupported.
        /// </summary>
        public bool DoPlaceComment(string parameters)
        {
            if (this.PlaceCommentSupported())
            {
                return DxpHelper.SendCommandToCurrentView(CreateCommentThreadCommand, parameters ?? string.Empty);
            }

            return false;
        }

        /// <summary>
        /// The document is opened and focused first because the command goes to whichever view is
        /// current. For a thread whose Guid is abc, the argument string is
        /// Kind=Freehand|ThreadId=abc.
        /// </summary>
        public void DoAddFreehand(CommentThread thread)
        {
            var doc = thread.EntityId.FindDocument(thread.Document);
            if (doc == null)
            {
                return;
            }

            doc.DM_OpenAndFocusDocument();
            var arguments = $"Kind=Freehand|ThreadId={thread.Guid}";
            DxpHelper.SendCommandToCurrentView(CreateCommentThreadCommand, arguments);
        }

        public void RemoveFreehandFromThread(CommentThread thread)
        {
        }

        /// <summary>
        /// Does nothing unless threadId matches the stored temporary thread. The field is cleared
        /// before the removal is scheduled, so a second call with the same id finds nothing. The
        /// removal runs later through the action scheduler and is dropped when the document can no
        /// longer be found.
        /// </summary>
        public void ReleaseTemporaryThreadIfNeeded(string threadId)
        {
            if (string.IsNullOrEmpty(threadId))
            {
                return;
            }

            if (this.temporaryThread == null || this.temporaryThread.ThreadId != threadId)
            {
                return;
            }

            var temp = this.temporaryThread;
            this.temporaryThread = null;
            var commentedDocument = EdpHelper.FindCommentedDocument(temp.ManagedProjectGuid, temp.Document);
            if (commentedDocument == null)
            {
                return;
            }

            var threadID = temp.ThreadId;
            this.actionScheduler.Schedule(() => commentedDocument.RemoveCommentThread(threadID));
        }

        /// <summary>
        /// Both overloads share PrepareActiveCommentThread, which opens the document and makes sure
        /// it holds the thread. They differ only in how the popup is requested.
        /// </summary>
        public void SetActiveCommentThread(string managedProjectGuid, CommentThread thread, bool showPopup)
        {
            if (this.PrepareActiveCommentThread(managedProjectGuid, thread, out var commentedDocument))
            {
                commentedDocument.SetActiveCommentThread(thread.Guid, showPopup);
            }
        }

        public void SetActiveCommentThread(string managedProjectGuid, CommentThread thread, int popupX, int popupY)
        {
            if (this.PrepareActiveCommentThread(managedProjectGuid, thread, out var commentedDocument))
            {
                commentedDocument.SetActiveCommentThreadShowPopup(thread.Guid, popupX, popupY);
            }
        }

        /// <summary>
        /// Resolves the thread's document, opens and focuses it, and makes sure it holds the thread
        /// before it is made active. Returns false when the document is undefined, cannot be found
        /// or created, or cannot carry comments.
        /// </summary>
        private bool PrepareActiveCommentThread(string managedProjectGuid, CommentThread thread, out CommentedDocumentInfo commentedDocument)
        {
            commentedDocument = null;

            if (!thread.Document.IsDefined)
            {
                return false;
            }

            var document = managedProjectGuid.FindDocument(thread.Document);
            if (document == null)
            {
                // A missing document can be created only when the thread gives its document type
                // as BOM. Any other type ends the activation here.
                var documentType = thread.GetExtraProperty("DocumentType");

                if (documentType == "BOM")
                {
                    var projectGuid = DXP.GlobalVars.Client.GetDXPWorkspace().DM_FocusedProject().DM_ProjectFileName();
                    // Creation goes ahead only when the user confirms with Ok. Any other dialog
                    // result abandons the activation.
                    if (Melnotro.Controls.Wpf.Dialogs.MessageBox.Show(
                            "Comments and Tasks",
                            string.Format(Melnotro.Comments.UI.Properties.Resources.AddActiveBomToTheProject, projectGuid),
                            Melnotro.Controls.Wpf.Dialogs.DialogButtons.Ok,
                            System.Windows.MessageBoxImage.Question,
                            new[] { Melnotro.Controls.Wpf.Dialogs.DialogButtons.Ok, Melnotro.Controls.Wpf.Dialogs.DialogButtons.Cancel }) != Melnotro.Controls.Wpf.Dialogs.DialogResult.Ok)
                    {
                        return false;
                    }

                    // Promotion in that module is suppressed around creating the document and
                    // turned back on in finally, so the setting is restored even when the open
                    // command throws.
                    var data = $"DoSuppress={true}";
                    DXP.Utils.MessageRouterSendCommandToModule($"{ActiveBomServerModuleName}:SuppressIppPromotion", ref data, null);
                    try
                    {
                        var openData = $"ObjectKind=NewAnything|Kind={documentType}";
                        DXP.Utils.MessageRouterSendCommandToModule("WorkspaceManager:OpenObject", ref openData, null);
                    }
                    finally
                    {
                        data = $"DoSuppress={false}";
                        DXP.Utils.MessageRouterSendCommandToModule($"{ActiveBomServerModuleName}:SuppressIppPromotion", ref data, null);
                    }

                    // Looked up again because the new document exists in the project only now. If
                    // it is still not found, the activation is abandoned.
                    document = managedProjectGuid.FindDocument(thread.Document);
                    if (document == null)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            document.DM_OpenAndFocusDocument();

            commentedDocument = this.GetCommentedDocument(document);
            if (commentedDocument == null)
            {
                return false;
            }

            // A thread not yet on the document is added temporarily and recorded, for example a
            // closed thread, which UpdateDocumentComments never adds. Only one such thread exists
            // at a time, so the previous one is released first. Server-view documents always
            // report the thread as added, so they never get a temporary thread.
            if (!commentedDocument.IsCommentThreadAdded(thread.Guid))
            {
                if (this.temporaryThread != null)
                {
                    this.ReleaseTemporaryThreadIfNeeded(this.temporaryThread.ThreadId);
                }

                this.temporaryThread = new ThreadPath
                {
                    ManagedProjectGuid = managedProjectGuid,
                    Document = thread.Document,
                    ThreadId = thread.Guid
                };

                var project = managedProjectGuid.GetProjectByManagedProjectGuid()?.GetProjectInfo();
                commentedDocument.AddCommentThread(thread, project, this.userManagerService);
                // Marked Outdated so the next UpdateFocusedDocumentComments reloads the document
                // from the provider instead of returning early.
                this.observer.GetDocumentStates(document.GetDocumentInfo(), true).CommentsState = CommentsState.Outdated;
            }

            return true;
        }

        /// <summary>
        /// Reloads the focused document's threads from its project provider unless the document's
        /// state is already Actual. The await can finish after focus has moved. The focused
        /// document is therefore looked up again, and the result is discarded when it is a
        /// different document. The synchronization context is restored in finally before the
        /// document is touched.
        /// </summary>
        private async void UpdateFocusedDocumentComments()
        {

            var commentedDocument = this.GetFocusedCommentedDocument();
            if (commentedDocument == null)
            {
                return;
            }

            if (this.observer.GetDocumentStates(commentedDocument.DocumentInfo, false)?.CommentsState == CommentsState.Actual)
            {
                return;
            }

            var documentRef = commentedDocument.DocumentInfo.GetIdentity();
            var projectCommentProvider = this.commentService.GetProvider(commentedDocument.ProjectInfo);
            var syncContext = SynchronizationContext.Current;
            ICollection<CommentThread> projectCommentThreads = new Collection<CommentThread>();
            try
            {
                projectCommentThreads = await projectCommentProvider.GetCommentThreads(new[] { documentRef }, false, false);
            }
            catch (Exception)
            {
                // A failed load leaves the document Outdated, so it is reloaded on the next update.
                return;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(syncContext);
            }

            commentedDocument = this.GetFocusedCommentedDocument();
            if (commentedDocument == null || !documentRef.IsTheSameAs(commentedDocument.DocumentInfo))
            {
                return;
            }

            this.UpdateDocumentComments(commentedDocument, projectCommentProvider, projectCommentThreads);
        }

        /// <summary>
        /// There are three outcomes. If the provider is not loaded or hides comments, the document
        /// is cleared and left Outdated, so a later update retries. If no open thread relates to
        /// the document, it is cleared and marked Actual. Otherwise the open threads replace the
        /// document's list, and it becomes Loaded and Actual. For example, 5 project threads, 2 of
        /// them closed and 1 on another document, leave 2 threads shown.
        /// </summary>
        private void UpdateDocumentComments(CommentedDocumentInfo document, IProjectCommentServiceInternal provider, IEnumerable<CommentThread> projectCommentThreads)
        {
            if (DXP.GlobalVars.Client.IsQuitting())
            {
                return;
            }

            var statesHolder = this.observer.GetDocumentStates(document.DocumentInfo, true);
            if (!provider.IsLoaded || !provider.ShowCommentsOnDocument)
            {
                this.ClearDocumentComments(document, statesHolder);
                return;
            }

            var threads = projectCommentThreads?.Where(thread => !thread.IsClosed && document.IsCommentedBy(thread)).ToArray();
            if (threads.IsNullOrEmpty())
            {
                this.ClearDocumentComments(document, statesHolder);
                // Set after the clear, which itself marked the document Outdated, so a document
                // with no open threads is not reloaded on every focus.
                statesHolder.CommentsState = CommentsState.Actual;
                return;
            }

            document.SetCommentThreads(new Adapters.CommentThreadListAdapter(threads, provider.ProjectInfo, this.userManagerService));
            statesHolder.LocalDocumentCommentsState = LocalDocumentCommentsState.Loaded;
            statesHolder.CommentsState = CommentsState.Actual;
        }

        /// <summary>
        /// Calls the clear only when threads were loaded locally, which avoids clearing a document
        /// that never received any. The document is always left Outdated.
        /// </summary>
        private void ClearDocumentComments(CommentedDocumentInfo documentInfo, CommentedDocumentStates documentStates)
        {
            if (documentStates.LocalDocumentCommentsState == LocalDocumentCommentsState.Loaded)
            {
                documentInfo.ClearCommentThreads();
                documentStates.LocalDocumentCommentsState = LocalDocumentCommentsState.Unloaded;
            }

            documentStates.CommentsState = CommentsState.Outdated;
        }

        private CommentedDocumentInfo GetFocusedCommentedDocument()
        {
            var document = EdpHelper.GetFocusedDocument();
            return this.GetCommentedDocument(document);
        }

        /// <summary>
        /// Returns null for a missing or non-commentable document and for a document whose project
        /// lacks a managed GUID. It also returns null for a document with neither a
        /// commented-document interface nor a first server view that supports the update command.
        /// The view is looked up only when the interface is absent.
        /// </summary>
        private CommentedDocumentInfo GetCommentedDocument(RT_Workspace.IDocument document)
        {
            if (document is null || !document.CanBeCommented())
            {
                return null;
            }

            var documentInfo = document.GetDocumentInfo();
            if (string.IsNullOrEmpty(documentInfo.Project?.ManagedProjectGUID))
            {
                return null;
            }

            var csp = document.GetCommentedDocument();
            RT_ClientServerInterface.IServerDocumentView view = null;

            if (csp == null)
            {
                var serverDocument = document.DM_ServerDocument();
                if (serverDocument == null || serverDocument.GetCount() == 0)
                {
                    return null;
                }

                view = serverDocument.GetView(0);
                if (!DxpHelper.SupportsCommand(view, UpdateDocumentCommentsCommand, string.Empty))
                {
                    return null;
                }
            }

            return new CommentedDocumentInfo(documentInfo, csp, view);
        }

        /// <summary>
        /// Triggers a reload only when the saved document is the focused one. That reload still
        /// stops early when the document's state is Actual.
        /// </summary>
        public void HandleDocumentSaved(IDocumentInfo documentInfo)
        {
            var document = EdpHelper.GetFocusedDocument();
            if (document?.IsTheSameAs(documentInfo) == true)
            {
                this.UpdateFocusedDocumentComments();
            }
        }

        /// <summary>
        /// Identifies the temporary thread by project GUID, document identity and thread id. This
        /// lets it be found and removed later without holding a document reference.
        /// </summary>
        private class ThreadPath
        {
            public string ManagedProjectGuid { get; set; }

            public DocumentIdentity Document { get; set; }

            public string ThreadId { get; set; }
        }

        /// <summary>
        /// Wraps a document that can show comments. Each operation goes to the document's comment
        /// interface when there is one, and otherwise becomes a command on its server view. Through
        /// the view, additions, removals, updates and full replacement all send the same update
        /// command; only clearing and activation send their own commands.
        /// </summary>
        private class CommentedDocumentInfo
        {
            private readonly ICommentedDocument2 commentedDocument;
            private readonly RT_ClientServerInterface.IServerDocumentView view;

            public CommentedDocumentInfo(IDocumentInfo documentInfo, ICommentedDocument2 commentedDocument, RT_ClientServerInterface.IServerDocumentView view)
            {
                this.DocumentInfo = documentInfo;
                this.commentedDocument = commentedDocument;
                this.view = view;
            }

            public IDocumentInfo DocumentInfo { get; }

            public IProjectInfo ProjectInfo => this.DocumentInfo.Project;

            public bool IsCommentedBy(CommentThread thread)
            {
                return thread.RelatesTo(this.DocumentInfo);
            }

            public void AddCommentThread(CommentThread thread, IProjectInfo projectInfo, IUserManagerService userManagerService)
            {
                if (this.commentedDocument != null)
                {
                    this.commentedDocument.AddCommentThread(thread, projectInfo, userManagerService);
                    return;
                }

                DxpHelper.SendCommandToView(this.view, UpdateDocumentCommentsCommand, string.Empty);
            }

            public void RemoveCommentThread(string guid)
            {
                if (this.commentedDocument != null)
                {
                    this.commentedDocument.RemoveCommentThread(guid);
                    return;
                }

                DxpHelper.SendCommandToView(this.view, UpdateDocumentCommentsCommand, string.Empty);
            }

            public bool IsCommentThreadAdded(string guid)
            {
                // Returns true when there is no interface, because the view cannot be asked.
                // Callers then send the update command or skip temporary-thread tracking.
                return this.commentedDocument == null || this.commentedDocument.IsCommentThreadAdded(guid);
            }

            public void UpdateCommentThread(ICommentThread thread)
            {
                if (this.commentedDocument != null)
                {
                    this.commentedDocument.UpdateCommentThread(thread);
                    return;
                }

                DxpHelper.SendCommandToView(this.view, UpdateDocumentCommentsCommand, string.Empty);
            }

            public void SetCommentThreads(Adapters.CommentThreadListAdapter list)
            {
                if (this.commentedDocument != null)
                {
                    this.commentedDocument.SetCommentThreads(list);
                    return;
                }

                DxpHelper.SendCommandToView(this.view, UpdateDocumentCommentsCommand, string.Empty);
            }

            public void ClearCommentThreads()
            {
                if (this.commentedDocument != null)
                {
                    this.commentedDocument.ClearCommentThreads();
                    return;
                }

                DxpHelper.SendCommandToView(this.view, ClearCommentThreadsCommand, string.Empty);
            }

            public void SetActiveCommentThread(string threadId, bool showPopup)
            {
                if (this.commentedDocument != null)
                {
                    this.commentedDocument.SetActiveCommentThread(threadId, showPopup);
                    return;
                }

                // For example, threadId abc with showPopup true sends ThreadId=abc|ShowPopup=True,
                // since a bool interpolates as True or False.
                DxpHelper.SendCommandToView(this.view, SetActiveCommentThreadCommand, $"ThreadId={threadId}|ShowPopup={showPopup}");
            }

            public void SetActiveCommentThreadShowPopup(string threadId, int popupX, int popupY)
            {
                if (this.commentedDocument != null)
                {
                    this.commentedDocument.SetActiveCommentThreadShowPopup(threadId, popupX, popupY);
                    return;
                }

                // For example, threadId abc at 10, 20 sends
                // ThreadId=abc|ShowPopup=true|PopupX=10|PopupY=20.
                DxpHelper.SendCommandToView(this.view, SetActiveCommentThreadCommand, $"ThreadId={threadId}|ShowPopup=true|PopupX={popupX}|PopupY={popupY}");
            }
        }
    }
}
