/*
 * Top-level view model of the share dialog. It decides whether the project described by
 * ShareProjectModel may be shared, and only then initializes the navigation pane. A project
 * without a server GUID can be shared at once. Otherwise the lookup runs only in the Connected
 * state: through the sharing service for shared-with-me projects, or through the projects provider
 * for the rest. A login change raises State and runs Initialize again, and the Done command raises
 * CloseDialog for the host.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using Melnotro.Controls.Wpf;
    using Melnotro.ProjectDialogs.Interfaces;
    using Melnotro.ProjectDialogs.Interfaces.Dto;
    using Melnotro.ProjectDialogs.UI.ViewModels.Common;
    using Melnotro.Sdk.DxpAppServer;
    using Melnotro.Sdk.DxpAppServer.SharingServiceProxy;

    public partial class ShareDialogViewModel : Melnotro365ViewModel
    {
        public event EventHandler<EventArgs> CloseDialog;

        private readonly ShareProjectModel model;
        private readonly IProjectsProvider projectsProvider;

        private bool isFromComments = false;

        public bool IsFromComments
        {
            get { return isFromComments; }
            set { Set(ref isFromComments, value); }
        }

        public ShareDialogViewModel(ShareNavigationPaneViewModel shareNavigationPane, ShareProjectModel model, 
                                    IProjectsProvider projectsProvider, IMainDialogService dialogService, 
                                    IProjectService projectService, IActiveConnectionProvider connectionProvider)
            : base(connectionProvider, dialogService, projectService)
        {
            DoneCommand = new SimpleCommand(PerformDone);

            this.model = model;
            this.projectsProvider = projectsProvider;
            // True only when the model lists at least one user to share with. A null list gives
            // false.
            IsFromComments = model.UsersToShare?.Any() == true;
            ShareNavigationPane = shareNavigationPane;
        }
        
        /// <summary>
        /// State is raised first so bindings refresh, and then Initialize recomputes CanShare for
        /// the new login.
        /// </summary>
        protected override void OnLoggedChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged("State");
            Initialize();
            base.OnLoggedChanged(sender, e);
        }

        public ICommand DoneCommand { get; }
        public ShareNavigationPaneViewModel ShareNavigationPane { get; }
        /// <summary>
        /// Async void: callers must not expect to await completion; a failed project lookup denies
        /// sharing.
        /// </summary>
        public async void Initialize()
        {
            // A local project has no server copy to check, so sharing is allowed and the pane is
            // initialized straight away.
            if (string.IsNullOrEmpty(model.ServerGuid))
            {
                CanShare = true;
                ShareNavigationPane.Initialize(model);
                return;
            }
            IsBusyCheckCanShare = true;
            try
            {
                // When not Connected, this only sets up the workspace connection once and returns.
                // CanShare keeps its previous value, which starts as false, and the finally block
                // still clears the busy flag.
                if (State != Melnotro365State.Connected)
                {
                    if (ExactProjectWorkspaceConnection == null)
                    {
                        ExactProjectWorkspaceConnection = GetWorkspaceConnectionForProject();
                    }
                    return;
                }
                await DoGetProjectInfo();
                if (CanShare)
                {
                    ShareNavigationPane.Initialize(model);
                }
            }
            catch (Exception)
            {
                // A failed lookup leaves the project unconfirmed, so sharing is denied.
                CanShare = false;
            }
            finally
            {
                IsBusyCheckCanShare = false;
            }
        }

        public override string ProjectWorkspaceName { get { return ExactProjectWorkspaceConnection?.Model.Name; } }

        /// <summary>
        /// For a shared-with-me project, CanShare requires a matching entry whose CanShare is true.
        /// For other projects, sharing is allowed whenever the connection lacks advanced sharing
        /// support, and otherwise needs the project's CanShare. SetProjectData receives the lookup
        /// result even when it is null.
        /// </summary>
        private async Task DoGetProjectInfo()
        {
            if (model.IsSharedWithMe)
            {
                var client = new SharingServiceClientRest(ConnectionProvider.GetSharingServiceUrl(), "1.0");
                var sharedProjectSubject = (await client.GetSharedWithMe(globalSessionID: ConnectionProvider.GlobalSessionId,
                                                                         searchTerm: null,
                                                                         pageNumber: 0,
                                                                         pageSize: 0,
                                                                         objectType: "Project"))
                                           .FirstOrDefault(i => string.Equals(i.OriginalId, model.ServerGuid, StringComparison.OrdinalIgnoreCase));
                model.SetProjectData(sharedProjectSubject);
                CanShare = sharedProjectSubject?.CanShare == true;
            }
            else
            {
                var project = await projectsProvider.GetProjectByGuidAsync(model.ServerGuid);
                model.SetProjectData(project);
                CanShare = !ConnectionProvider.IsAdvancedSharingSupport || project?.CanShare == true;
            }
        }

        /// <summary>
        /// Checks are made in order. A shared-with-me project depends only on login. A local
        /// project, or one whose vault GUID matches the connection's, is Connected. Otherwise an
        /// open connection means ConnectedAnotherWorkspace, and without one the result is
        /// NoLoggedIn if logged out, else ConnectedAnotherWorkspace.
        /// </summary>
        public override Melnotro365State State
        {
            get
            {
                if (model.IsSharedWithMe)
                {
                    return !ConnectionProvider.LoggedIn ? Melnotro365State.NoLoggedIn : Melnotro365State.Connected;
                }

                if (string.IsNullOrEmpty(model.ServerGuid) || string.Equals(ConnectionProvider?.VaultGuid, model?.VaultGuid, StringComparison.OrdinalIgnoreCase))
                {
                    return Melnotro365State.Connected;
                }

                if (ConnectionProvider.IsConnected)
                {
                    return Melnotro365State.ConnectedAnotherWorkspace;
                }

                return !ConnectionProvider.LoggedIn ? Melnotro365State.NoLoggedIn : Melnotro365State.ConnectedAnotherWorkspace;
            }
        }

        /// <summary>
        /// Reuses a known workspace connection whose Id matches the project's vault GUID. Failing
        /// that, it builds a new one, typed Cloud when GetIsWorkspace returns true and Enterprise
        /// otherwise.
        /// </summary>
        private WorkspaceConnectionViewModel GetWorkspaceConnectionForProject()
        {
            return WorkspaceConnections?.FirstOrDefault(ws => string.Equals(ws.Model.Id, model.VaultGuid, StringComparison.OrdinalIgnoreCase)) ??
                                        new WorkspaceConnectionViewModel(new WorkspaceConnectionInfo(model.VaultHRID, model.VaultGuid, ConnectionProvider.GetIsWorkspace(model.VaultGuid) ? 
                                                                                                                      WorkspaceConnectionType.Cloud : WorkspaceConnectionType.Enterprise), ConnectionProvider);
        }

        private double dialogWidth = 872d;
        public double DialogWidth
        {
            get { return dialogWidth; }
            set { SetLengthForHeightWidth(ref dialogWidth, value, 872d, "DialogWidth"); }
        }

        private double dialogHeight = 559d;
        public double DialogHeight
        {
            get { return dialogHeight; }
            set { SetLengthForHeightWidth(ref dialogHeight, value, 872d, "DialogHeight"); }
        }

        public string Title
        {
            // For example, a project named Alpha gives the title: Share "Alpha".
            get { return "Share \"" + this.model.ProjectName + "\""; }
        }

        private bool canShare;
        public bool CanShare
        {
            get { return this.canShare; }
            set { Set(ref this.canShare, value); }
        }
        
        private bool isBusyCheckCanShare;
        public bool IsBusyCheckCanShare
        {
            get { return this.isBusyCheckCanShare; }
            set { Set(ref this.isBusyCheckCanShare, value); }
        }

        private void PerformDone()
        {
            RaiseCloseDialog();
        }

        /// <summary>
        /// Virtual, so a subclass can change how closing is signalled. Listeners are invoked only
        /// if any are attached.
        /// </summary>
        protected virtual void RaiseCloseDialog()
        {
            CloseDialog?.Invoke(this, new EventArgs());
        }
    }
}
