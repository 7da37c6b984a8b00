/*
 * Connects the host's EDMS in-use subsystem to a remote in-use service, so the editor can show who
 * else is viewing or editing a document and warn about conflicting edits. The constructor builds
 * the service clients and an `InUseProcessor`, subscribes to its events, and registers for push
 * text messages and host notifications. Host notifications (document focus, save, close, project
 * open or close, VCS check-in, login and shutdown) refresh the processor's cached local project
 * states and may trigger conflict popups or dialogs. Processor events are marshalled to the UI
 * dispatcher captured at construction. `Stop`/`Dispose` closes every cached project, clears the
 * host's per-document state and unregisters before disposing the owned components.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

using Melnotro.Sdk.DxpAppServer;
using Melnotro.Dxp.Edms.InUseManager.Interfaces;
using Melnotro.Dxp.Edms.InUseManager.Contracts;
using Melnotro.Dxp.Edms.InUseManager.Services;
using Melnotro.Dxp.Edms.InUseManager.Model;
using RT_ClientServerInterface;

namespace Melnotro.Dxp.Edms.InUseManager
{
    /// <summary>
    /// Defines a class that receives notifications when users are using a document.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class InUseManager : Rt_EDMS.IEDMS_InUseManager, INotificationHandler, IDisposable
    {
        /// <summary>
        /// Service type looked up in discovery; when it has no URL, no cloud identity client is
        /// created and `idsCloudClient` stays null.
        /// </summary>
        private const string IdsCloudServiceType = "IdsCloud";
        /// <summary>
        /// Subfolder under the host's all-users application data folder, passed to `UsersService`.
        /// </summary>
        private const string UserProfileImagesFolder = "UserProfileImages";
        private const string ApiVersion = "1.0";


        private readonly Logger log = new Logger();


        /// <summary>
        /// Kept only for the start and stop log messages.
        /// </summary>
        private readonly string inUseServiceUrl;
        private readonly string sessionId;
        private readonly IDSClient idsClient;
        private readonly IDSClient idsCloudClient;
        private readonly ProjectsClient projectsClient;
        private readonly InUseRestClient inUseRestClient;
        private readonly UsersService usersService;
        private readonly System.Windows.Threading.Dispatcher uiDispatcher;
        /// <summary>
        /// GUID of the signed-in user, or null if the server manager returns no user info; it
        /// separates the current user's usages from other users' usages in every state comparison.
        /// </summary>
        private readonly string currentUserGuid;
        /// <summary>
        /// Central cache of local and remote project and document states; most handlers read from
        /// it and push fresh local states into it.
        /// </summary>
        private readonly IInUseProcessor processor;
        private readonly IPushNotificationsManager pushNotificationsManager;
        private readonly IDxpHelper dxpHelper;
        private readonly Rt_EDMS.IEDMS_DXPServerManager dxpServerManager;
        private readonly IConflictWarningsService conflictWarningsService;
        private readonly DocumentPopupNotificationsManager documentPopupNotificationsManager;


        /// <summary>
        /// Set when the host reports application departure; it suppresses per-project closing and
        /// the final per-document state callbacks during shutdown.
        /// </summary>
        private bool isApplicationShutdownInProgress = false;
        /// <summary>
        /// Host callback for document-state changes; it starts as `Zero` and is only invoked after
        /// `Allocated()` reports that the host has set one.
        /// </summary>
        private Rt_EDMS.TEDMS_InUseDocumentStateChangedHandlerMethod documentUsersChanged = Rt_EDMS.TEDMS_InUseDocumentStateChangedHandlerMethod.Zero;

        /// <summary>
        /// Must run on the UI thread, because `Dispatcher.CurrentDispatcher` captures the
        /// dispatcher of whichever thread calls it, and all later UI work is marshalled there.
        /// </summary>
        public InUseManager(string inUseServiceUrl, string sessionId)
        {
            this.inUseServiceUrl = inUseServiceUrl;
            this.sessionId = sessionId;

            this.dxpHelper = new DxpHelper();
            this.dxpServerManager = DXP.Edms.GetDxpServerManager();
            var discoveryServiceManager = this.dxpServerManager.GetDiscoveryService();
            this.currentUserGuid = this.dxpServerManager.GetUserInfo()?.GetGUID();

            // The main identity client uses the EDMS session, while the optional cloud client
            // below uses the portal session handle, which `HandleNotification` updates on login
            // changes.
            string idsUrl = discoveryServiceManager.IDServiceUrl();
            this.idsClient = new IDSClient(idsUrl) { SessionID = sessionId };

            string portalSessionId = DXP.GlobalVars.Portal.SessionHandle();
            string idsCloudUrl = discoveryServiceManager.GetServiceURL(IdsCloudServiceType);
            if (!string.IsNullOrEmpty(idsCloudUrl))
            {
                this.idsCloudClient = new IDSClient(idsCloudUrl) { SessionID = portalSessionId };
            }

            this.inUseRestClient = new InUseRestClient(sessionId, inUseServiceUrl, ApiVersion);

            // The folder is created up front so that `UsersService` can write profile images into
            // it.
            string userProfileImagesFolder = Path.Combine(DXP.GlobalVars.ClientApi.SpecialFolder_MelnotroAllUserApplicationData(), UserProfileImagesFolder);
            if (!Directory.Exists(userProfileImagesFolder))
            {
                Directory.CreateDirectory(userProfileImagesFolder);
            }

            this.projectsClient = new ProjectsClient(discoveryServiceManager.ProjectsServiceUrl()) { SessionID = sessionId };
            this.conflictWarningsService = new ConflictWarningsService(this.projectsClient);

            this.usersService = new UsersService(this.idsClient, this.idsCloudClient, userProfileImagesFolder);
            // Event handlers are attached before push notifications are registered, so that every
            // processor event raised from a push message reaches this class.
            this.processor = new InUseProcessor(this.inUseRestClient, this.usersService, this.currentUserGuid);
            this.processor.DocumentUsersChanged += this.Processor_DocumentUsersChanged;
            this.processor.ConflictEditorAppeared += this.Processor_ConflictEditorAppeared;
            this.processor.ProjectVcsRevisionChanged += this.Processor_ProjectVcsRevisionChanged;
            this.processor.LocalProjectAdded += this.Processor_LocalProjectAdded;

            this.pushNotificationsManager = new PushNotificationsManager(this.processor);
            this.dxpServerManager.RegisterTextMessageHandler((Rt_EDMS.IEDMS_TextMessageHandler)this.pushNotificationsManager);
            this.uiDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            this.documentPopupNotificationsManager = new DocumentPopupNotificationsManager(this.currentUserGuid, this.usersService, this.uiDispatcher);

            DXP.GlobalVars.Client?.RegisterNotificationHandler(this);

            this.log.Info("Initialized InUseManager for " + inUseServiceUrl);
        }

        /// <summary>
        /// Shows the "editing started" popup when a remote user begins editing a document; `Invoke`
        /// blocks the raising thread until the popup call finishes on the UI thread.
        /// </summary>
        private void Processor_ConflictEditorAppeared(object sender, DocumentEventArgs e)
        {
            var documentStates = this.processor.GetLocalAndRemoteDocumentState(e.ProjectGuid, e.DocumentRelativePath);
            var localState = documentStates.Item1;
            var remoteState = documentStates.Item2;
            // Project files and projects whose conflict-prevention warnings are disabled get no
            // popup.
            if (this.ShouldShowConflictNotifications(e.ProjectGuid, localState.FullPath))
            {
                this.uiDispatcher.Invoke(new Action(() => this.documentPopupNotificationsManager.ShowDocumentEditingStarted(remoteState, e)));
            }
        }

        /// <summary>
        /// Rebuilds the document's state on the UI thread and passes it to the host callback and
        /// the popup manager; nothing happens if either the local or the remote state is missing or
        /// if no host callback is set.
        /// </summary>
        private void Processor_DocumentUsersChanged(object sender, DocumentEventArgs e)
        {
            uiDispatcher.InvokeAsync(new Action(() =>
            {
                var documentState = this.GetDocumentState(e.ProjectGuid, e.DocumentRelativePath);
                if (documentState != null && this.documentUsersChanged.Allocated())
                {
                    try
                    {
                        this.documentUsersChanged.Invoke(documentState);
                        this.documentPopupNotificationsManager.NotifyDocumentUserChanged(e.ProjectGuid, e.DocumentRelativePath, documentState);
                    }
                    catch (Exception exc)
                    {
                        // Errors from the host callback or the popup manager are logged so that
                        // they do not escape the dispatcher operation.
                        this.log.Error(exc);
                    }
                }
            }));
        }

        /// <summary>
        /// When the remote VCS revision of a project changes, the project's VCS status is
        /// refreshed, but only if the revision the helper knows differs from the remote one. For
        /// example, known revision 41 against remote 42 triggers a refresh, while 42 against 42
        /// does nothing.
        /// </summary>
        private void Processor_ProjectVcsRevisionChanged(object sender, ProjectEventArgs e)
        {
            uiDispatcher.InvokeAsync(new Action(() =>
            {
                var actualVcsRevision = this.dxpHelper.GetLatestKnownVcsRevision(e.ProjectGuid);
                var projectStates = this.processor.GetLocalAndRemoteProjectStates(e.ProjectGuid);

                if (actualVcsRevision != projectStates.Item2.VcsRevision)
                {
                    this.dxpHelper.RefreshProjectVcsStatus(e.ProjectGuid);
                }
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        private void Processor_LocalProjectAdded(object sender, ProjectEventArgs e)
        {
            // A newly added local project gets its conflict-prevention option loaded so that later
            // `ShouldShowConflictNotifications` checks can use the cached value.
            this.conflictWarningsService.RefreshProjectConflictPreventionWarningsOption(e.ProjectGuid);
        }

        /// <summary>
        /// Gracefully stops all background actions performed by the plugin.
        /// </summary>
        public void Stop()
        {
            // All shutdown work happens in `Dispose`; this method only adds log lines around it.
            this.log.Info("Stopping InUseManager for " + this.inUseServiceUrl + "...");

            this.Dispose();

            this.log.Info("InUseManager stopped.");
        }

        /// <summary>
        /// Identifies whether document is busy, which users are editing the document.
        /// </summary>
        /// <param name="argDocumentFullPath">Full path to document.</param>
        /// <returns>Object, which describes status of document an whether it is busy or not.</returns>
        public Rt_EDMS.IEDMS_InUseDocumentState GetDocumentState(string argDocumentFullPath)
        {
            // Returns null for an empty path, for a document without both a local and a remote
            // state, and when the processor throws; the exception is logged and not rethrown to
            // the host.
            if (string.IsNullOrEmpty(argDocumentFullPath))
            {
                return null;
            }

            try
            {
                var documentStates = this.processor.GetLocalAndRemoteDocumentState(argDocumentFullPath);
                var localState = documentStates.Item1;
                var remoteState = documentStates.Item2;
                if (remoteState != null && localState != null)
                {
                    return this.CreateInUseDocumentState(localState, remoteState);
                }
            }
            catch (Exception exc)
            {
                this.log.Error(exc, "Unexpected error while getting document state by path: " + argDocumentFullPath);
            }

            return null;
        }

        /// <summary>
        /// Overload used by the processor event handler; unlike the public one, it lets processor
        /// exceptions propagate to the caller, which catches them.
        /// </summary>
        private Rt_EDMS.IEDMS_InUseDocumentState GetDocumentState(string argProjectGUID, string originalRelativePath)
        {
            if (string.IsNullOrEmpty(argProjectGUID) || string.IsNullOrEmpty(originalRelativePath))
            {
                return null;
            }

            var documentStates = this.processor.GetLocalAndRemoteDocumentState(argProjectGUID, originalRelativePath);
            var localState = documentStates.Item1;
            var remoteState = documentStates.Item2;
            if (remoteState == null || localState == null)
            {
                return null;
            }

            return this.CreateInUseDocumentState(localState, remoteState);
        }

        private EdmsInUseDocumentState CreateInUseDocumentState(LocalDocumentState localDocumentState, RemoteDocumentState remoteDocumentState)
        {
            var currentUserInfo = remoteDocumentState.Usages.FirstOrDefault(u => u.UserGuid == this.currentUserGuid);
            var otherUsers = remoteDocumentState.Usages.Where(u => u.UserGuid != this.currentUserGuid).ToList();

            bool isEditing = false;
            // Project files never report concurrent editing, so isEditing stays false for them.
            if (!IsProjectFile(localDocumentState.FullPath))
            {
                isEditing = currentUserInfo?.Action == RemoteUserAction.Edit && otherUsers.Any(u => u.Action == RemoteUserAction.Edit);
            }

            var users = otherUsers
                .Select(u =>
                {
                    // Users missing from the cache are dropped, so the returned list can be
                    // shorter than the number of other usages.
                    var user = this.usersService.GetUserFromCache(u.UserGuid);
                    if (user == null) return null;
                    return new EdmsInUseUserState(user, u.Action, u.LastUpdatedAt);
                })
                .Where(u => u != null)
                .ToList();

            return new EdmsInUseDocumentState(localDocumentState.FullPath, users, isEditing);
        }

        private bool IsProjectFile(string filename)
        {
            // Comparison is case-insensitive through upper-casing, so "Board.PrjPcb" matches. A
            // path without an extension gives an empty string and is not a project file.
            var extension = Path.GetExtension(filename)?.ToUpper();
            return (extension == ".PRJMBD" || extension == ".PRJPCB");
        }

        /// <summary>
        /// Explicit interface getter that returns the same handler stored by the setter below.
        /// </summary>
        Rt_EDMS.TEDMS_InUseDocumentStateChangedHandlerMethod Rt_EDMS.IEDMS_InUseManager.GetDocumentUsersChangedEventHandler() => this.documentUsersChanged;
        public void SetDocumentUsersChangedEventHandler(Rt_EDMS.TEDMS_InUseDocumentStateChangedHandlerMethod argValue) => this.documentUsersChanged = argValue;

        /// <summary>
        /// Dispatches on the notification's interface type; notification types and codes not listed
        /// here are ignored.
        /// </summary>
        public void HandleNotification(INotification argNotification)
        {
            if (argNotification is IDocumentNotification documentNotification)
            {
                var code = documentNotification.GetCode();

                var serverDocument = documentNotification.GetServerDocument();
                if (serverDocument == null)
                {
                    return;
                }

                var serverDocumentKind = serverDocument.GetKind();
                var fileName = serverDocument.GetFileName();

                switch (code)
                {
                    case RT_ClientServerInterface.DocNotificationCodeEnumeration.DOCNOT_DOCUMENT_ACTIVATED:
                        this.documentPopupNotificationsManager.NotifyActiveDocumentChanged(serverDocument);
                        break;
                    // Project-kind documents are resolved through their project file and also get
                    // their warning option refreshed; other documents are resolved through the
                    // project that contains them.
                    case RT_ClientServerInterface.DocNotificationCodeEnumeration.DOCNOT_DOCUMENT_FOCUSED:
                        LocalProjectState projectState;
                        if (serverDocumentKind == "PcbProject" || serverDocumentKind == "SystemDesign")
                        {
                            projectState = this.dxpHelper.GetProjectStateByProjectFile(fileName, false);
                            if (projectState != null)
                            {
                                this.conflictWarningsService.RefreshProjectConflictPreventionWarningsOption(projectState.ProjectGuid);
                            }
                        }
                        else
                        {
                            projectState = this.dxpHelper.GetProjectStateByDocument(fileName);
                        }

                        if (projectState != null)
                        {
                            this.processor.UpdateLocalProjectStates(new[] { projectState });
                        }
                        break;
                    case RT_ClientServerInterface.DocNotificationCodeEnumeration.DOCNOT_DOCUMENT_SAVED:
                    case RT_ClientServerInterface.DocNotificationCodeEnumeration.DOCNOT_DOCUMENT_CLOSED:
                        // Old local and remote states are read from the processor before
                        // `UpdateLocalProjectStates` replaces them. This is why the edit-start and
                        // out-of-date checks below can compare the cached old state with the fresh
                        // one; moving the update earlier would make both states equal.
                        projectState = this.dxpHelper.GetProjectStateByDocument(fileName);
                        if (projectState != null)
                        {
                            var documentStates = this.processor.GetLocalAndRemoteDocumentState(fileName);
                            var localState = documentStates.Item1;
                            var remoteState = documentStates.Item2;
                            // The fresh state for this exact path; it is null if the project no
                            // longer lists the file, and the callees below treat null as nothing
                            // to do.
                            var newLocalDocumentState = projectState.DocumentStates
                                .FirstOrDefault(d => d.FullPath == fileName);

                            TrackIfNeed(argNotification, newLocalDocumentState, localState, remoteState);

                            if (this.ShouldShowConflictNotifications(projectState.ProjectGuid, fileName))
                            {
                                // The out-of-date dialog runs first and is modal, and the
                                // being-edited popup check follows it.
                                if (this.CheckForOutOfDateConflict(localState, newLocalDocumentState))
                                {
                                    this.ShowOutOfDateConflictDialog(localState, newLocalDocumentState);
                                }

                                this.ShowConflictNotificationIfRequired(projectState, localState, newLocalDocumentState, remoteState, serverDocumentKind);
                            }

                            this.processor.UpdateLocalProjectStates(new[] { projectState });

                            // The popup for a closed document is closed only after the cache has
                            // been updated.
                            if (documentNotification.GetCode() == RT_ClientServerInterface.DocNotificationCodeEnumeration.DOCNOT_DOCUMENT_CLOSED)
                            {
                                this.documentPopupNotificationsManager.ClosePopup(projectState, remoteState, documentNotification);
                            }
                        }
                        break;
                    case RT_ClientServerInterface.DocNotificationCodeEnumeration.DOCNOT_PROJECT_OPENED:
                        var projectStateByProject = this.dxpHelper.GetProjectStateByProjectFile(fileName, true);
                        if (projectStateByProject != null)
                        {
                            this.conflictWarningsService.RefreshProjectConflictPreventionWarningsOption(projectStateByProject.ProjectGuid);
                            this.processor.UpdateLocalProjectStates(new[] { projectStateByProject });
                        }
                        break;
                    case RT_ClientServerInterface.DocNotificationCodeEnumeration.DOCNOT_PROJECT_CLOSED:
                        // During shutdown the per-project close is skipped, because `Dispose`
                        // closes all cached projects at once.
                        if (!this.isApplicationShutdownInProgress)
                        {
                            var projectGuid = this.dxpHelper.GetManagedProjectGuidByProjectFileName(fileName);
                            if (!string.IsNullOrEmpty(projectGuid))
                            {
                                this.processor.CloseProjects(new[] { projectGuid }, false);
                                this.conflictWarningsService.RemoveProjectConflictPreventionWarningsOptionCache(projectGuid);
                            }
                        }
                        break;
                }
            }
            else if (argNotification is IMelnotroPortalNotification portalNotification)
            {
                switch (portalNotification.GetCode())
                {
                    case RT_ClientServerInterface.PortalNotificationCodeEnumeration.PNOT_CURRENT_USER_CHANGED:
                    case RT_ClientServerInterface.PortalNotificationCodeEnumeration.PNOT_PORTAL_LOGIN_CHANGED:
                        // Only the cloud identity client follows the portal session; the other
                        // clients keep the session ID given to the constructor.
                        if (this.idsCloudClient != null)
                        {
                            var actualSessionId = DXP.GlobalVars.Portal.SessionHandle();

                            this.log.Info("Portal session changed.");
                            this.idsCloudClient.SessionID = actualSessionId;
                        }
                        break;
                }
            }
            else if (argNotification is ISystemNotification systemNotification)
            {
                switch (systemNotification.GetCode())
                {
                    case RT_ClientServerInterface.SystemNotificationCodeEnumeration.SNOT_NEW_SESSION:
                        {
                            this.log.Debug("DxpServer connected. Processing linked projects...");
                            // After a server connection, all opened projects are re-synced at
                            // background priority so that startup work on the UI thread is not
                            // blocked.
                            this.uiDispatcher.InvokeAsync(() =>
                            {
                                this.processor.UpdateLocalProjectStates(this.dxpHelper.GetOpenedProjectStates());
                            }, System.Windows.Threading.DispatcherPriority.Background);
                        }
                        break;
                }
            }
            else if (argNotification is IViewNotification viewNotification)
            {
                switch (viewNotification.GetCode())
                {
                    case RT_ClientServerInterface.ViewNotificationCodeEnumeration.VNOT_APP_DONE_CREATE_ALLOCATE:
                        {
                            this.log.Debug("Application startup finished. Processing linked projects...");
                            // Same re-sync as for a new session, triggered by the end of
                            // application startup.
                            this.uiDispatcher.InvokeAsync(() =>
                            {
                                this.processor.UpdateLocalProjectStates(this.dxpHelper.GetOpenedProjectStates());
                            }, System.Windows.Threading.DispatcherPriority.Background);
                        }
                        break;
                    case RT_ClientServerInterface.ViewNotificationCodeEnumeration.VNOT_APP_APPDONE_DEPART:
                        isApplicationShutdownInProgress = true;
                        break;
                }
            }
            else if (argNotification is IVCSNotification vcsNotification)
            {
                var code = vcsNotification.GetCode();
                if (code == VCSNotificationCodeEnumeration.VCSNOTIFY_POST_CHECKIN
                    || code == VCSNotificationCodeEnumeration.VCSNOTIFY_POST_CHECKOUT)
                {
                    var fileNamesString = vcsNotification.GetFileNames();
                    // The host sends file names as one newline-separated string; empty entries are
                    // removed. A null or empty string, or one made only of newlines, ends handling
                    // here.
                    var fileNames = fileNamesString?.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    if (string.IsNullOrEmpty(fileNamesString) || !fileNames.Any())
                    {
                        if (code == VCSNotificationCodeEnumeration.VCSNOTIFY_POST_CHECKOUT)
                        {
                            this.log.Warn("Files committed to VCS, but file names are not provided in event. Ignoring...");
                        }
                        return;
                    }

                    // The mapping from files to projects runs on the UI thread at background
                    // priority, so the notification call itself returns right away.
                    this.uiDispatcher.InvokeAsync(() =>
                    {
                        if (code == VCSNotificationCodeEnumeration.VCSNOTIFY_POST_CHECKIN)
                        {
                            this.log.Debug("Project files committed " + fileNamesString.Replace(Environment.NewLine, "; ") + ". Processing related projects...");
                        }

                        // A set is used so that several files from the same project cause only one
                        // state refresh for that project.
                        var changedProjectGuids = new HashSet<string>();
                        foreach (var fileName in fileNames)
                        {
                            // Each file is tried first as a document of a managed project, then as
                            // a project file itself; files in neither case still get their popup
                            // notification.
                            var projectGuid = this.dxpHelper.GetManagedProjectGuidByDocumentFileName(fileName)
                                             ?? this.dxpHelper.GetManagedProjectGuidByProjectFileName(fileName);

                            if (!string.IsNullOrEmpty(projectGuid))
                            {
                                changedProjectGuids.Add(projectGuid);
                            }

                            this.documentPopupNotificationsManager.NotifyDocumentVcsStatusChanged(fileName, argNotification);
                        }

                        if (changedProjectGuids.Any())
                        {
                            var projects = this.dxpHelper.GetProjectStates(changedProjectGuids);
                            this.processor.UpdateLocalProjectStates(projects);
                        }
                    }, System.Windows.Threading.DispatcherPriority.Background);
                }
            }
        }
        /// <summary>
        /// Sends the "CollaboratorStartEdit" analytics event only on save, when the current user
        /// has just switched to Edit and there is at least one usage by another user, and all
        /// remote usages are View.
        /// </summary>
        private void TrackIfNeed(INotification notification, LocalDocumentState newLocalDocumentState, LocalDocumentState oldLocalDocumentState, RemoteDocumentState remoteDocumentState)
        {
            if (notification is IDocumentNotification documentNotification
                && documentNotification.GetCode() == DocNotificationCodeEnumeration.DOCNOT_DOCUMENT_SAVED)
            {
                if (newLocalDocumentState == null || remoteDocumentState == null)
                {
                    return;
                }

                // `All` over an empty usage list is true, so a document without remote usages
                // returns here too.
                if (remoteDocumentState.Usages.All(x => x.UserGuid == this.currentUserGuid))
                {
                    return;
                }

                // A missing old state counts as a change, so a first-seen document saved in Edit
                // state counts as starting to edit.
                bool isStartEditing = newLocalDocumentState.UserAction == LocalDocumentAction.Edit
                    && newLocalDocumentState.UserAction != oldLocalDocumentState?.UserAction;

                bool isAnotherUsesView = remoteDocumentState.Usages.All(x => x.Action == RemoteUserAction.View);
                
                if (isStartEditing && isAnotherUsesView)
                {
                    AnalyticsHelper.Track("CollaboratorStartEdit");
                }
            }
        }

        /// <summary>
        /// Work is ordered as follows: collect edited documents, close cached projects, clear the
        /// host's per-document state, unregister, then dispose the owned components.
        /// </summary>
        public void Dispose()
        {
            // Host registration calls are made on the UI thread; failures are logged so that the
            // disposal in the finally block still runs.
            void UnRegisterNotifications()
            {
                try
                {
                    DXP.GlobalVars.Client?.UnregisterNotificationHandler(this);
                    DXP.Edms.GetDxpServerManager()?.UnRegisterTextMessageHandler((Rt_EDMS.IEDMS_TextMessageHandler)pushNotificationsManager);
                }
                catch (Exception exc)
                {
                    log.Error(exc);
                }
            }

            try
            {
                var projectsFromCache = this.processor.GetLocalProjectStates();
                // Paths are gathered before `CloseProjects`, while the cache still holds the
                // documents that have a local action.
                var changedDocumentsOnRelease = projectsFromCache
                    .SelectMany(s => s.DocumentStates)
                    .Where(d => d.UserAction != LocalDocumentAction.Zero)
                    .Select(d => d.FullPath)
                    .ToList();

                if (projectsFromCache.Any())
                {
                    log.Info("Closing projects: " + String.Join(", ", projectsFromCache.Select((p) => p.ProjectName)));
                    this.processor.CloseProjects(projectsFromCache.Select(p => p.ProjectGuid), true);
                }

                // Each previously active document gets a state with no users, so the host can
                // clear its in-use indicators; this step is skipped during application shutdown or
                // when no callback is set.
                if (!this.isApplicationShutdownInProgress && this.documentUsersChanged.Allocated())
                {
                    foreach (var relativePath in changedDocumentsOnRelease)
                    {
                        try
                        {
                            this.documentUsersChanged.Invoke(new EdmsInUseDocumentState(relativePath));
                        }
                        catch (Exception exc)
                        {
                            log.Error(exc);
                        }
                    }
                }

                // Running the unregistration directly on the UI thread avoids a synchronous
                // `Invoke` to the same dispatcher.
                if (System.Threading.Thread.CurrentThread == this.uiDispatcher.Thread)
                {
                    UnRegisterNotifications();
                }
                else
                {
                    this.uiDispatcher.Invoke(UnRegisterNotifications);
                }
            }
            catch (Exception exc)
            {
                log.Error(exc);
            }
            finally
            {
                this.documentPopupNotificationsManager?.Dispose();
                this.pushNotificationsManager?.Dispose();
                this.processor?.Dispose();
                this.idsClient?.Dispose();
                this.idsCloudClient?.Dispose();
                this.conflictWarningsService?.Dispose();
            }
        }

        /// <summary>
        /// Shows the being-edited popup and records a `Conflict.{kind}` analytics event when
        /// another user is editing and the current user has just started editing. A missing old
        /// state also counts as starting; a missing new state returns early.
        /// </summary>
        private void ShowConflictNotificationIfRequired(LocalProjectState projectState, LocalDocumentState oldLocalDocumentState, LocalDocumentState newLocalDocumentState, RemoteDocumentState remoteDocumentState, string documentKind)
        {
            if (newLocalDocumentState == null) return;

            var editingUserInfo = remoteDocumentState?.Usages.FirstOrDefault(u => u.Action == RemoteUserAction.Edit && u.UserGuid != currentUserGuid);
            var isUserStartEditing = (oldLocalDocumentState == null ||
                                      (oldLocalDocumentState.UserAction != LocalDocumentAction.Edit &&
                                       newLocalDocumentState.UserAction == LocalDocumentAction.Edit));

            if (editingUserInfo != null && isUserStartEditing)
            {
                AnalyticsHelper.Track($"Conflict.{documentKind}");
                this.documentPopupNotificationsManager.ShowDocumentBeingEdited(projectState, remoteDocumentState, newLocalDocumentState, editingUserInfo);
            }
        }

        /// <summary>
        /// Asks the user how to handle a document that is being edited while out of date. A `No`
        /// result reverts local changes to the file; the second custom result updates the focused
        /// project from the server; any other result leaves the document unchanged.
        /// </summary>
        private void ShowOutOfDateConflictDialog(LocalDocumentState oldLocalDocumentState, LocalDocumentState newLocalDocumentState)
        {
            var response = DXP.Utils.RunTaskDialog(LocalizedStrings.AbortChangesDialog_Header, null, 
                string.Format(LocalizedStrings.OutDateDocumentDialog_Description, oldLocalDocumentState.RelativePath),
                new List<string>
                {
                    LocalizedStrings.OutDateDocumentDialog_Update,
                    LocalizedStrings.OutDateDocumentDialog_IgnoreOption
                }, DXP.TaskDialogIcon.TaskDialogIconShield, commonButtons: DXP.TaskDialogCommonButtons.TaskDialogOkCommon);

            var filePath = newLocalDocumentState.FullPath;

            switch (response)
            {
                case DXP.TaskDialogResult.TaskDialogResultNo:
                    this.dxpHelper.RevertChangesInDocument(filePath, true);
                    break;

                case DXP.TaskDialogResult.TaskDialogResultCustomNoLevel2:
                    this.dxpHelper.UpdateFocusedProjectFromServer();
                    break;
            }
        }

        /// <summary>
        /// Returns true only on the transition into editing. The old state must not be Edit, the
        /// new state must be Edit, and either state must be flagged out of date. For example, old
        /// View and new Edit, with the new state out of date, gives true; old Edit and new Edit
        /// gives false.
        /// </summary>
        private bool CheckForOutOfDateConflict(LocalDocumentState oldLocalDocumentState, LocalDocumentState newLocalDocumentState)
        {
            if (newLocalDocumentState == null || oldLocalDocumentState == null)
                return false;

            if (oldLocalDocumentState.UserAction == LocalDocumentAction.Edit ||
                newLocalDocumentState.UserAction != LocalDocumentAction.Edit)
                return false;

            if (oldLocalDocumentState.VcsOutDated || newLocalDocumentState.VcsOutDated)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the cached per-project option, which is refreshed on project open, focus and local
        /// add.
        /// </summary>
        private bool ShouldShowConflictNotifications(string projectGuid, string documentFullPath)
            => !this.IsProjectFile(documentFullPath) && this.conflictWarningsService.IsProjectConflictPreventionWarningsEnabledCache(projectGuid);
    }
}
