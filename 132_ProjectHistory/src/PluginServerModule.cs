/*
 * Hosts project history pages in the client as a server module. It registers the history commands,
 * reacts to client notifications, and creates or reuses one history document per project. A
 * command puts the target document path, compare mode and parameters on the shared interactor,
 * then runs the OpenObject command, which leads the client to call NewDocumentInstance; the
 * command clears those values in a finally block. The documentPerId map ties each project Id to
 * its open page: NewDocumentInstance adds entries and DestroyDocumentImpl removes them. Connection
 * notifications queue a background reinitialization of the interactor, after which every open
 * history view is told that the connection changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Melnotro.Controls.Wpf;
using DXP;
using ProjectHistory.Commands;
using ProjectHistory.Connection;
using ProjectHistory.Hosting;
using ProjectHistory.Utility;

namespace ProjectHistory
{
    /// <summary>
    /// AutoDispatch exposes the class to COM clients through a late-bound dispatch interface
    /// generated from its public members.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    internal class PluginServerModule : ServerModule
    {
        /// <summary>
        /// Key read from the client's internal options by HideNonAvailableServerActions.
        /// </summary>
        private const string OptionNameHideNonAvailableServerActions = @"HideNonAvailableServerActions";

        /// <summary>
        /// Used both as the registered command name and as the image set for the menu item when
        /// history actions are available.
        /// </summary>
        private const string ImageNameShowProjectHistory = @"ShowProjectHistory";
        /// <summary>
        /// The connected and disconnected images are picked in GetState_ShowProjectHistory by
        /// whether the project's target server is the one currently connected.
        /// </summary>
        private const string ImageNameShowCloudProjectHistoryConnected = @"ShowCloudProjectHistory";
        private const string ImageNameShowCloudProjectHistoryDisconnected = @"ShowCloudProjectHistory-Disconnected";

        /// <summary>
        /// Each code only has meaning together with the notification type it is checked under in
        /// ReceiveNotificationImpl, so equal numbers under different types are different events.
        /// </summary>
        private const int NotificationCodeInCloudStateChanged = 24;
        private const int NotificationCodeExecProcessError = 25;
        private const int NotificationCodeLogInSuccess = 0;
        private const int NotificationCodeLogOut = 1;
        private const int NotificationCodeVaultChanged = 9;
        private const int NotificationCodeViewActivated = 3;
        private const int NotificationCodeUserFocusMessageChanged = 19;
        private const int NotificationCodeDocumentDestroying = 18;

        private readonly ILogger log;
        private readonly X2Interactor interactor;
        /// <summary>
        /// The pending reinitialization, kept so that a newer connection change can abort a queued
        /// one before it runs.
        /// </summary>
        private DispatcherOperation initializeOperation;
        /// <summary>
        /// The pending focus switch, kept so that rapid view activations collapse into the last
        /// one.
        /// </summary>
        private DispatcherOperation switchFocusedProjectOperation;

        public bool HideNonAvailableServerActions
        {
            get
            {
                // The option is read once and cached; later changes to it are not seen by this
                // instance.
                if (!_hideNonAvailableServerActions.HasValue)
                {
                    var options = GlobalVars.Client.GetInternalOptions();

                    if (!options.OptionExists(OptionNameHideNonAvailableServerActions))
                    {
                        _hideNonAvailableServerActions = false;
                    }

                    _hideNonAvailableServerActions = options.ReadBoolean(OptionNameHideNonAvailableServerActions);
                }

                return _hideNonAvailableServerActions.Value;
            }
        }

        /// <summary>
        /// Keyed by ProjectInfo.Id, which is the project path when known and otherwise the managed
        /// project GUID. This map is what limits each project to one history page.
        /// </summary>
        private readonly Dictionary<string, ProjectHistoryServerDocument> documentPerId = new Dictionary<string, ProjectHistoryServerDocument>();

        /// <summary>
        /// Null means the option has not been read yet.
        /// </summary>
        private bool? _hideNonAvailableServerActions;


        public PluginServerModule(IClient argClient, string argModuleName) : base(argClient, argModuleName)
        {
            interactor = new X2Interactor();
            log = LoggerManager.GetLogger();

            // Data loading is queued at Background priority on the constructing thread's
            // dispatcher, so construction does not wait for it. Command_ShowProjectHistoryURL
            // initializes synchronously if it runs before this completes.
            Dispatcher.CurrentDispatcher.InvokeAsync(
                () => interactor.InitializeData(),
                DispatcherPriority.Background);
        }

        #region Client notifications

        /// <summary>
        /// Dispatches on notification type first and then on the code within that type. Unlisted
        /// types and codes are ignored.
        /// </summary>
        protected override void ReceiveNotificationImpl(INotification argNotification)
        {
            var code = argNotification.GetNotificationCode();
            switch (argNotification.GetNotificationType())
            {
                case "melnotro.dxp.system":
                    // user logged in or logged out from workspace
                    if (code == NotificationCodeInCloudStateChanged ||
                        code == NotificationCodeExecProcessError)
                    {
                        ReinitOnConnectionChanged();
                    }
                    break;

                case "melnotro.dxp.portal":
                    // user logged in or logged out from website
                    if (code == NotificationCodeLogInSuccess ||
                        code == NotificationCodeLogOut)
                    {
                        ReinitOnConnectionChanged();
                    }
                    break;

                case "melnotro.dxp.edm":
                    // user logged in or logged out from on prem server
                    if (code == NotificationCodeVaultChanged)
                    {
                        ReinitOnConnectionChanged();
                    }
                    break;

                case "melnotro.dxp.document":
                    // Any still-queued switch is aborted, so only the most recent activation
                    // triggers SwitchFocusedProject.
                    if (code == NotificationCodeViewActivated || code == NotificationCodeUserFocusMessageChanged)
                    {
                        switchFocusedProjectOperation?.Abort();
                        switchFocusedProjectOperation = Dispatcher.CurrentDispatcher
                            .InvokeAsync(SwitchFocusedProject, DispatcherPriority.Background);
                    }
                    else if (code == NotificationCodeDocumentDestroying)
                    {
                        // we should automatically close all history pages for closed projects,
                        // lets wait some time before closing pages, it should give developer environment
                        // some time to restore closed projects (if user pressed Reload All button in the DXPStatusBar)
                        Dispatcher.CurrentDispatcher.InvokeAsync(CloseHistoryPagesForClosedProjects, DispatcherPriority.Background);
                    }
                    break;
            }
        }

        #endregion

        #region Server module events

        /// <summary>
        /// Only ShowProjectHistory has a state callback. The URL-style commands have none, so their
        /// visibility is not gated here and they validate their own parameters.
        /// </summary>
        protected override void InitializeCommands()
        {
            CommandLauncher.RegisterCommand(ImageNameShowProjectHistory, Command_ShowProjectHistory, GetState_ShowProjectHistory);
            CommandLauncher.RegisterCommand("ShowProjectHistory_URL", Command_ShowProjectHistoryURL);
            CommandLauncher.RegisterCommand("OpenProjectRevision_URL", Command_OpenProjectRevision);
            CommandLauncher.RegisterCommand("OpenProjectCopy_URL", Command_OpenProjectCopy);
            CommandLauncher.RegisterCommand("CompareLocalSCH_URL", Command_CompareLocalSCH);
            CommandLauncher.RegisterCommand("CompareLocalPCB_URL", Command_CompareLocalPCB);
            CommandLauncher.RegisterCommand("CompareLocalBOM_URL", Command_CompareLocalBOM);
        }

        /// <summary>
        /// Called by the client while a command's OpenObject call runs, and reads the path and
        /// compare mode the command has just set on the interactor. Returns null when there is no
        /// target project. Example: an ActiveDocumentPath of "Sheets\A.SchDoc" gives the caption
        /// for "A.SchDoc"; without a document path, "Board.PrjPcb" gives "Board".
        /// </summary>
        protected override IServerDocument NewDocumentInstance(string kind, string fileName)
        {
            var projectInfo = interactor.GetProjectInfo();
            if (projectInfo == null)
            {
                return null;
            }

            var documentName = FormatDocumentName(projectInfo.FileName, interactor.ActiveDocumentPath);

            // A second request for the same project focuses the existing page, renames it and
            // applies the new document path and compare mode, instead of opening another page.
            if (documentPerId.TryGetValue(projectInfo.Id, out ProjectHistoryServerDocument existingDocument))
            {
                // only one history page can be opened for project
                existingDocument.Focus();
                existingDocument.SetFileName(documentName);
                existingDocument.View.BrowserViewModel.ApplySettings(interactor.ActiveDocumentPath, interactor.CompareMode);
                return existingDocument;
            }

            var document = new ProjectHistoryServerDocument(this, kind,
                                                            projectInfo, interactor.ActiveDocumentPath, interactor.CompareMode,
                                                            documentName,
                                                            interactor);

            document.Focus();
            // The key cannot already exist here, because the TryGetValue above returned early for
            // it, so Add does not throw for duplicates.
            documentPerId.Add(projectInfo.Id, document);

            // Falls back from document path to project file name to an empty string, so the log
            // line never contains "null".
            log.Info($@"Opening history page for '{interactor.ActiveDocumentPath ?? projectInfo.FileName ?? string.Empty}'.");
            
            return document;
        }


        /// <summary>
        /// Removing the entry by project Id keeps documentPerId in step with the open pages, so the
        /// same project can later get a fresh page.
        /// </summary>
        public override void DestroyDocumentImpl(IServerDocument argDocument)
        {
            var document = (ProjectHistoryServerDocument)argDocument;
            documentPerId.Remove(document.ProjectInfo.Id);
            base.DestroyDocumentImpl(argDocument);
        }

        /// <summary>
        /// Runs queued at Background priority after a view activation or focus change. It acts only
        /// when the current view is a history page.
        /// </summary>
        private void SwitchFocusedProject()
        {
            var currentView = GlobalVars.Client.GetCurrentView() as ProjectHistoryServerDocumentView;
            var historyView = currentView;
            if (historyView != null)
            {
                // if user is on history page and not in current project
                // switch focused project
                var currentProject = interactor.GetTargetProjectInfo(null);
                // Projects are compared by ManagedProjectGuid. A null current project yields null,
                // which never equals the page's GUID (ProjectInfo stores at least an empty
                // string), so the focus is switched in that case too.
                if (currentProject?.ManagedProjectGuid != historyView.Document.ProjectInfo.ManagedProjectGuid)
                {
                    interactor.SetFocusedProject(historyView.Document.ProjectInfo);
                }
            }
        }

        /// <summary>
        /// Runs at Background priority after a document is destroyed, so it sees the project list
        /// only after queued higher-priority work has run. A page stays open only when its map key
        /// appears among the opened project paths.
        /// </summary>
        private void CloseHistoryPagesForClosedProjects()
        {
            var openedProjectPaths = interactor.GetOpenedProjectPaths();
            // we should close only pages for closed projects
            var pagesToClose = documentPerId
                .Where(pair => !openedProjectPaths.Contains(pair.Key))
                .Select(p => p.Value)
                .ToList();

            foreach (var document in pagesToClose)
            {
                log.Info($@"Closing history page for '{document.ProjectInfo.FileName}' as the project has been closed.");
                GlobalVars.Client.CloseDocument(document);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Sets the enabled, visible and image state of the ShowProjectHistory item. A focused
        /// VirtualBOM document shows the item disabled. A missing project or a multi-board project
        /// hides it. The rest depends on HideNonAvailableServerActions, and each branch is a chain
        /// of checks where any failing check hides the item and returns.
        /// </summary>
        private void GetState_ShowProjectHistory(IServerDocumentView argContext, ref string argParameters, ref bool argEnabled, ref bool argChecked, ref bool argVisible, ref string argCaption, ref string argImageFile)
        {
            var focusedDocumentKind = interactor.GetWorkspace()?.DM_FocusedDocument()?.DM_DocumentKind();
            if (focusedDocumentKind == @"VirtualBOM")
            {
                argEnabled = false;
                argVisible = true;
                return;
            }
            
            var project = interactor.GetTargetProjectInfo(argParameters);
            if (project == null || project.DefaultPcbType == @"MultiBoardAssembly")
            {
                argVisible = false;
                return;
            }

            if (!HideNonAvailableServerActions)
            {
                // First check: the project must be managed, with both a vault GUID and a managed
                // project GUID.
                argVisible = !string.IsNullOrEmpty(project.VaultGuid) && !string.IsNullOrEmpty(project.ManagedProjectGuid);

                if (!argVisible)
                {
                    return;
                }

                var isTargetServerConnected = CheckTargetServerConnected(project.VaultGuid);
                var dxpPortal = GlobalVars.Client.GetDXPMelnotroPortal() as IDXPMelnotroPortal;
                // && binds tighter than ||, so the item is visible when the portal is logged in,
                // or when the target server is connected while no workspace is connected. Example:
                // portal logged out, target connected and workspace connected gives false.
                argVisible = dxpPortal != null && dxpPortal.LoggedIn() ||
                             isTargetServerConnected && !EDP.Utils.IsConnectedToWorkspace();

                if (!argVisible)
                {
                    return;
                }
                
                // Reads as !connected || (enabled && (...)). A disconnected target therefore stays
                // visible with the disconnected image, and the command later tries to connect
                // through CheckServerConnection.
                argVisible = !isTargetServerConnected || interactor.IsEnabled &&
                             (!IsSingleDocumentHistory(argParameters) || interactor.IsServerSupportsFileHistory);

                if (!argVisible)
                {
                    return;
                }

                argVisible = CheckCompareMode(argParameters);

                if (!argVisible)
                {
                    return;
                }

                // In compare mode, visibility comes only from the project's comparison support,
                // and the image is left unchanged.
                if (IsCompareMode(argParameters))
                {
                    argVisible = interactor.IsProjectSupportsComparison(project.ManagedProjectGuid);
                    return;
                }

                argImageFile = isTargetServerConnected ? ImageNameShowCloudProjectHistoryConnected : ImageNameShowCloudProjectHistoryDisconnected;
            }
            else
            {
                // This branch skips the connection checks and instead needs an enabled interactor,
                // file history support for single documents, and a non-empty history URL.
                if (interactor.IsEnabled && (!IsSingleDocumentHistory(argParameters) || interactor.IsServerSupportsFileHistory))
                {
                    argVisible = !String.IsNullOrEmpty(project.ProjectHistoryUrl) && CheckCompareMode(argParameters);

                    if (!argVisible)
                    {
                        return;
                    }

                    if (IsCompareMode(argParameters))
                    {
                        argVisible = interactor.IsProjectSupportsComparison(project.ManagedProjectGuid);
                        return;
                    }

                    argImageFile = ImageNameShowProjectHistory;
                    return;
                }
                argVisible = false;
            }
        }

        /// <summary>
        /// Validates the project, opens the history page through OpenObject, and relies on
        /// NewDocumentInstance to read the interactor state set here.
        /// </summary>
        private void Command_ShowProjectHistory(IServerDocumentView argView, ref string argParameters)
        {
            var project = interactor.GetTargetProjectInfo(argParameters);
            if (project == null || string.IsNullOrEmpty(project.ManagedProjectGuid) || String.IsNullOrEmpty(project.VaultGuid))
            {
                return;
            }

            if (!HideNonAvailableServerActions)
            {
                // This may auto-login or prompt the user, and stops silently if the server still
                // is not connected.
                if (!CheckServerConnection(project.VaultGuid))
                {
                    return;
                }

                if (!interactor.IsServerSupportsProjectHistory)
                {
                    MessageBox.ShowError(@"Project server does not support project history", @"Error");
                    return;
                }

                if (IsSingleDocumentHistory(argParameters) && !interactor.IsServerSupportsFileHistory)
                {
                    MessageBox.ShowError(@"Project server does not support single file history", @"Error");
                    return;
                }
            }
            else
            {
                if (!interactor.IsEnabled)
                {
                    return;
                }
            }

            // A single-document request sets only the relative document path. Otherwise a compare
            // mode is set only when one was passed, so an empty value leaves the default.
            if (IsSingleDocumentHistory(argParameters))
            {
                var documentRelativePath = GetDocumentRelativePath(argParameters);
                if (string.IsNullOrEmpty(documentRelativePath))
                {
                    return;
                }

                // Stops without opening anything when the document is outside the project's folder
                // or cannot be resolved.
                interactor.ActiveDocumentPath = documentRelativePath;
            }
            else
            {
                var compareMode = GetCompareMode(argParameters);
                if (!string.IsNullOrEmpty(compareMode))
                {
                    interactor.CompareMode = compareMode;
                }
            }

            // These values are read during RunCommand. The finally block clears them even if the
            // command throws, so a later OpenObject from elsewhere does not pick up a stale path,
            // mode or parameters.
            interactor.Parameters = argParameters;
            try
            {
                Utils.RunCommand(@"WorkspaceManager:OpenObject", @"ObjectKind=NewAnything|Kind=ProjectHistory", null);
            }
            finally
            {
                interactor.ActiveDocumentPath = null;
                interactor.CompareMode = null;
                interactor.Parameters = null;
            }
        }
        
        /// <summary>
        /// Needs both the VaultGUID and ProjectGUID keys and silently ignores a request that lacks
        /// either. It may run before the background initialization queued by the constructor, hence
        /// the synchronous initialization.
        /// </summary>
        private void Command_ShowProjectHistoryURL(IServerDocumentView argView, ref string argParameters)
        {
            var parameters = UrlCommandHelper.ParseParameters(argParameters);
            if (!parameters.TryGetValue(@"VaultGUID", out var vaultGuid) ||
                !parameters.TryGetValue(@"ProjectGUID", out var projectGuid))
            {
                return;
            }

            if (!interactor.IsInitialized)
            {
                interactor.InitializeData();
            }

            if (!interactor.IsEnabled)
            {
                return;
            }
            
            // The active server project applies only while OpenObject runs and is reset in the
            // finally block.
            interactor.SetActiveServerProject(vaultGuid, projectGuid);
            try
            {
                Utils.RunCommand(@"WorkspaceManager:OpenObject", @"ObjectKind=NewAnything|Kind=ProjectHistory", null);
            }
            finally
            {
                interactor.ResetActiveServerProject();
            }
        }

        /// <summary>
        /// Missing parameters throw ArgumentException, while a disabled interactor makes the
        /// command return quietly. The open is started without awaiting it, so the command returns
        /// at once.
        /// </summary>
        private void Command_OpenProjectRevision(IServerDocumentView argView, ref string argParameters)
        {
            var parameters = UrlCommandHelper.ParseParameters(argParameters);
            if (!parameters.TryGetValue(@"ProjectGUID", out var projectGuid))
            {
                throw new ArgumentException($@"ProjectGUID parameter is not provider or the syntax is incorrect.");
            }

            if (!parameters.TryGetValue(@"vcsRevision", out var revisionGuid))
            {
                throw new ArgumentException($@"vcsRevision parameter is not provider or the syntax is incorrect.");
            }

            if (!interactor.IsEnabled)
            {
                return;
            }

            TaskHelper.FireAndForget(ProjectCommands.OpenProjectRevisionAsync(interactor.GetSessionId(), projectGuid, revisionGuid), false);
        }

        private void Command_OpenProjectCopy(IServerDocumentView argView, ref string argParameters)
        {
            var parameters = UrlCommandHelper.ParseParameters(argParameters);
            if (!parameters.TryGetValue(@"revisionGuids", out var revisionIds))
            {
                throw new ArgumentException($@"revisionGuids parameter is not provider or the syntax is incorrect.");
            }

            // revName is optional and passed as null when absent.
            var revisionName = parameters.TryGetValue(@"revName", out var rName) ? rName : null;

            if (!interactor.IsEnabled)
            {
                return;
            }

            TaskHelper.FireAndForget(ProjectCommands.OpenProjectCopyAsync(interactor.GetSessionId(), revisionIds, revisionName), false);
        }
        
        /// <summary>
        /// The three compare commands differ only in the document type passed to the shared helper.
        /// </summary>
        private void Command_CompareLocalSCH(IServerDocumentView argView, ref string argParameters)
        {
            CompareLocalProjectDocuments(argParameters, TLocalComparisonDocumentType.lcdSchematic);
        }

        private void Command_CompareLocalPCB(IServerDocumentView argView, ref string argParameters)
        {
            CompareLocalProjectDocuments(argParameters, TLocalComparisonDocumentType.lcdPCB);
        }

        private void Command_CompareLocalBOM(IServerDocumentView argView, ref string argParameters)
        {
            CompareLocalProjectDocuments(argParameters, TLocalComparisonDocumentType.lcdBOM);
        }

        /// <summary>
        /// Checks run in this order: interactor enabled, workspace helper available, ProjectGUID
        /// present, project open locally, BaseRevisionType present. A missing helper or unopened
        /// project returns quietly, while bad parameters throw.
        /// </summary>
        private void CompareLocalProjectDocuments(string argParameters, TLocalComparisonDocumentType documentType)
        {
            if (!interactor.IsEnabled)
            {
                return;
            }

            var helper = GlobalVars.Client.GetServerModuleByName(@"WorkspaceManager") as IDXPWorkspaceHelper;
            if (helper == null)
            {
                return;   
            }
            
            var parameters = UrlCommandHelper.ParseParameters(argParameters);
            if (!parameters.TryGetValue(@"ProjectGUID", out var managedProjectGuid) || string.IsNullOrEmpty(managedProjectGuid))
            {
                throw new ArgumentException($@"ProjectGUID parameter is not provider or the syntax is incorrect.");
            }

            var project = interactor.GetProjectByGuid(managedProjectGuid);
            var projectPath = project?.DM_ProjectFullPath();
            if (string.IsNullOrEmpty(projectPath))
            {
                return;
            }
            
            if (!parameters.TryGetValue(@"BaseRevisionType", out var baseRevisionType) || string.IsNullOrEmpty(baseRevisionType))
            {
                throw new ArgumentException($@"BaseRevisionType parameter is not provider or the syntax is incorrect.");
            }

            // Values match case-insensitively, so "lastcommit" works. The Last* kinds compare
            // against the latest revision and need no RevisionId. The Target* kinds need one.
            if (baseRevisionType.Equals(@"LastCommit", StringComparison.OrdinalIgnoreCase))
            {
                helper.CompareLocalProjectWithLastRevision(projectPath, TLocalComparisonRevisionType.lcrtCommit, documentType, true, null);
            }
            else if (baseRevisionType.Equals(@"LastRelease", StringComparison.OrdinalIgnoreCase))
            {
                helper.CompareLocalProjectWithLastRevision(projectPath, TLocalComparisonRevisionType.lcrtRelease, documentType, true, null);
            }
            else
            {
                if (!parameters.TryGetValue(@"RevisionId", out var revisionId) || string.IsNullOrEmpty(revisionId))
                {
                    throw new ArgumentException($@"RevisionId parameter is not provider or the syntax is incorrect.");
                }

                if (baseRevisionType.Equals(@"TargetCommit", StringComparison.OrdinalIgnoreCase))
                {
                    helper.CompareLocalProjectWithSpecificRevision(projectPath, TLocalComparisonRevisionType.lcrtCommit, revisionId, documentType, true, null);
                }
                else if (baseRevisionType.Equals(@"TargetRelease", StringComparison.OrdinalIgnoreCase))
                {
                    helper.CompareLocalProjectWithSpecificRevision(projectPath, TLocalComparisonRevisionType.lcrtRelease, revisionId, documentType, true, null);
                }
                else
                {
                    throw new ArgumentException($@"BaseRevisionType parameter has incorrect value {baseRevisionType}.");
                }
            }
        }
        #endregion

        /// <summary>
        /// Lazily yields every view of every document of this module, walking both by index.
        /// DocumentCount is re-read on each step of the loop.
        /// </summary>
        private IEnumerable<IServerView> GetViews()
        {
            for (var documentIndex = 0; documentIndex < DocumentCount; documentIndex++)
            {
                var document = this.GetDocuments(documentIndex);
                for (var viewIndex = 0; viewIndex < document.GetCount(); viewIndex++)
                {
                    var view = document.GetView(viewIndex);
                    yield return view;
                }
            }
        }

        /// <summary>
        /// Aborting the queued operation means a burst of connection notifications ends in one
        /// Finalize then Initialize. Finalize runs first so the old connection data is released
        /// before it is reloaded.
        /// </summary>
        private void ReinitOnConnectionChanged()
        {
            initializeOperation?.Abort();
            initializeOperation = Dispatcher.CurrentDispatcher.InvokeAsync(() =>
            {
                interactor.FinalizeData();
                interactor.InitializeData();
            }, DispatcherPriority.Background);

            // Completed is raised only for an operation that ran, not for an aborted one, so open
            // history views are notified once, after data has been reloaded.
            initializeOperation.Completed += (a, c) =>
            {
                foreach (var view in GetViews().OfType<ProjectHistoryServerDocumentView>())
                {
                    view.BrowserViewModel.OnConnectionChanged();
                }
            };
        }

        /// <summary>
        /// Tries, in order: already connected; auto-login from stored connection info; asking the
        /// user and then logging in with an empty workspace argument. The final result is always
        /// decided by re-checking the connection.
        /// </summary>
        private bool CheckServerConnection(string serverGuid)
        {
            var manager = Utils.GetDXPServerManager();
            if (manager == null)
            {
                return false;
            }

            if (CheckTargetServerConnected(serverGuid))
            {
                return true;
            }

            if (TryAutologinToServer(serverGuid))
            {
                return true;
            }

            if (AskUserToServerLogin())
            {
                manager.LoginWithWorkspace(string.Empty);
            }

            return CheckTargetServerConnected(serverGuid);
        }

        private bool AskUserToServerLogin()
        {
            var result = Utils.RunTaskDialog(@"Project history",
                                             @"Target server specified in current project is not connected.",
                                             new List<string> {@"Login to Target Server", @"Cancel"}, TaskDialogIcon.Warning,
                                             true);

            // CustomButton_1 is the first custom button, "Login to Target Server". Cancel or
            // closing the dialog returns false.
            return result == TaskDialogResult.CustomButton_1;
        }

        /// <summary>
        /// Returns false when no stored connection info exists for the GUID. Cloud and Afs
        /// connections each use their own login call, and any other type attempts no login. In
        /// every case the result comes from re-checking the connection.
        /// </summary>
        private bool TryAutologinToServer(string serverGuid)
        {
            if (!DxpHelper.Instance.TryGetServerConnectionInfo(serverGuid, out IWorkspaceConnectionInfo connectionInfo))
            {
                return false;
            }

            switch (connectionInfo.Type)
            {
                case WorkspaceConnectionType.Cloud:
                    DxpHelper.Instance.LoginToWorkspace(connectionInfo);
                    break;
                case WorkspaceConnectionType.Afs:
                    DxpHelper.Instance.LoginOnPremServer(connectionInfo.Id, connectionInfo.Name);
                    break;
            }

            return CheckTargetServerConnected(serverGuid);
        }

        /// <summary>
        /// Connected means the current enterprise vault's GUID equals serverGuid, ignoring case.
        /// </summary>
        private bool CheckTargetServerConnected(string serverGuid)
        {
            var vault = Utils.GetDXPServerManager().GetEnterpriseVault();
            return vault != null &&
                   string.Equals(vault.GetVaultGUID(), serverGuid, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Uses the document named by DocumentPath when ObjectKind is Document, otherwise the
        /// focused document, and returns its path relative to the project's folder. Example:
        /// project "C:\P\Board.PrjPcb" and document "C:\P\Sheets\A.SchDoc" give folder "C:\P"
        /// (length 4), and Substring(5) yields "Sheets\A.SchDoc".
        /// </summary>
        private string GetDocumentRelativePath(string parameters)
        {
            IDXPDocument document;

            var parameterValue = string.Empty;
            if (!string.IsNullOrEmpty(parameters) && Utils.GetParamterValue(parameters, @"ObjectKind", ref parameterValue) && !string.IsNullOrEmpty(parameterValue) &&
                parameterValue.Equals(@"Document", StringComparison.OrdinalIgnoreCase) && Utils.GetParamterValue(parameters, @"DocumentPath", ref parameterValue) && !string.IsNullOrEmpty(parameterValue))
            {
                document = GlobalVars.Client.GetDXPWorkspace()?.DM_GetDocumentFromPath(parameterValue);
            }
            else
            {
                document = GlobalVars.Client.GetDXPWorkspace()?.DM_FocusedDocument();
            }

            var documentPath = document?.DM_FullPath();
            var projectPath = document?.DM_Project()?.DM_ProjectFullPath();
            if (string.IsNullOrEmpty(documentPath) || string.IsNullOrEmpty(projectPath))
            {
                return null;
            }

            projectPath = Path.GetDirectoryName(projectPath);
            // Documents outside the project folder return null. The length check makes sure at
            // least one character follows the separator.
            if (string.IsNullOrEmpty(projectPath) || !documentPath.StartsWith(projectPath, StringComparison.OrdinalIgnoreCase) ||
                documentPath.Length <= projectPath.Length + 1)
            {
                return null;
            }

            return documentPath.Substring(projectPath.Length + 1);
        }

        /// <summary>
        /// Returns null when CompareMode is absent or empty, so callers can keep their default
        /// mode.
        /// </summary>
        private string GetCompareMode(string parameters)
        {
            var parameterValue = string.Empty;
            if (!string.IsNullOrEmpty(parameters) && Utils.GetParamterValue(parameters, @"CompareMode", ref parameterValue) &&
                !string.IsNullOrEmpty(parameterValue))
            {
                return parameterValue;
            }

            return null;
        }

        /// <summary>
        /// True when ObjectKind is FocusedDocument or Document, ignoring case. Any other or missing
        /// value means whole-project history.
        /// </summary>
        private bool IsSingleDocumentHistory(string parameters)
        {
            var parameterValue = string.Empty;
            return Utils.GetParamterValue(parameters, @"ObjectKind", ref parameterValue) && !string.IsNullOrEmpty(parameterValue) &&
                    (parameterValue.Equals(@"FocusedDocument", StringComparison.OrdinalIgnoreCase) || parameterValue.Equals(@"Document", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Requires a non-empty value. CheckCompareMode, by contrast, passes whenever the parameter
        /// is absent and otherwise asks the interactor, even for an empty value.
        /// </summary>
        private bool IsCompareMode(string parameters)
        {
            var parameterValue = string.Empty;
            return Utils.GetParamterValue(parameters, @"CompareMode", ref parameterValue) && !string.IsNullOrEmpty(parameterValue);
        }

        private bool CheckCompareMode(string parameters)
        {
            var parameterValue = string.Empty;
            return !Utils.GetParamterValue(parameters, @"CompareMode", ref parameterValue) || interactor.IsServerSupportsCompare(parameterValue);
        }

        /// <summary>
        /// A document file name takes priority over the project name. When both are empty, the
        /// caption format receives an empty string.
        /// </summary>
        private string FormatDocumentName(string projectFileName, string documentFileName)
        {
            var contentName = string.Empty;
            if (!string.IsNullOrEmpty(documentFileName))
            {
                contentName = Path.GetFileName(documentFileName);
            }
            else if (!string.IsNullOrEmpty(projectFileName))
            {
                contentName = Path.GetFileNameWithoutExtension(projectFileName);
            }

            return string.Format(LocalizedStrings.PanelCaptionFormat, contentName);
        }
    }
}
