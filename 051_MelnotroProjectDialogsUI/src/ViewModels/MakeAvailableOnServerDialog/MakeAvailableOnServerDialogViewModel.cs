/*
 * Runs the dialog that makes a project available on a server or online. It reports how far the
 * user has got in logging in and connecting to a workspace, and it can create a workspace and wait
 * for it. IsWorkspaceCreationInProgress is tied to an 11-minute DispatcherTimer: setting it stops
 * the timer, and setting it to true starts the timer again. The flag is cleared by the timeout
 * tick, by an activation error or by the workspace list loading. MakeAvailableCommand validates
 * ProjectVm with a stopwatch and raises MakeProjectAvailable only when validation passes.
 */
using System;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using System.Diagnostics;
using System.ServiceModel;
using System.Windows.Input;
using Melnotro.Common.Wpf.Extensions;
using Melnotro.Dxp.Classes;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.UI.Core;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Melnotro.ProjectDialogs.UI.ViewModels.MakeAvailableOnServerDialog.Helpers;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects;
using Melnotro.ProjectDialogs.UI.ViewModels.ProjectExternalFilesDialog;
using RT_ClientServerInterface;
using System.Windows.Threading;

namespace Melnotro.ProjectDialogs.UI.ViewModels.MakeAvailableOnServerDialog
{
    public class MakeAvailableOnServerDialogViewModel : Melnotro365ViewModel
    {
        /// <summary>
        /// Limits how long the dialog waits after AddNewWorkspace. It runs only while
        /// IsWorkspaceCreationInProgress is true.
        /// </summary>
        private readonly DispatcherTimer workspaceCreationWaitTimer;
        private bool isWorkspaceCreationInProgress;

        /// <summary>
        /// Raised only after ProjectVm.Validate succeeds. This view model does no more with the
        /// project itself.
        /// </summary>
        public event EventHandler<EventArgs> MakeProjectAvailable;

        #region Constructors

        public MakeAvailableOnServerDialogViewModel(ProjectDetailsCloudViewModel projectVm, IActiveConnectionProvider connectionProvider
                                                    , IMainDialogService dialogService, IProjectService projectService)
            : base(connectionProvider, dialogService, projectService)
        {
            ProjectVm = projectVm;
            ProjectVm.ExpandableContentVisibleChanged += ProjectVm_ExpandableContentVisibleChanged;

            // When a repository is added outside the UI, the title is refreshed and ProjectVm is
            // set up again, keeping its current name as the default.
            ConnectionProvider.OnVersionControlAddedRepositoryNotFromUI += ConnectionProvider_OnVersionControlAddedRepositoryNotFromUI;

            MakeAvailableCommand = new SimpleCommand(OnMakeAvailable);
            // Stays 0 until the first validation run finishes.
            ExecuteElapsedTime = 0;

            workspaceCreationWaitTimer = new DispatcherTimer() { Interval = TimeSpan.FromMinutes(11) };
            workspaceCreationWaitTimer.Tick += WorkspaceCreationTimeout_Tick;
        }

        private void ConnectionProvider_OnVersionControlAddedRepositoryNotFromUI(object sender, System.EventArgs e)
        {
            OnPropertyChanged(nameof(Title));
            ProjectVm.SetDefaultProjectName(ProjectVm.Name);
            ProjectVm.Init();
        }

        protected override void OnCreateWorkspace()
        {
            // Setting the flag after requesting the workspace starts the timeout timer.
            ConnectionProvider.AddNewWorkspace();
            IsWorkspaceCreationInProgress = true;
        }

        /// <summary>
        /// If creation is still pending, the user sees the timeout message and the flag is cleared.
        /// Because the setter stops the timer, each wait produces at most one tick.
        /// </summary>
        private void WorkspaceCreationTimeout_Tick(object sender, EventArgs e)
        {
            if (IsWorkspaceCreationInProgress)
            {
                MessageBox.ShowInfo("Workspace Activation timeout.\nPlease try again.", "Information");
                IsWorkspaceCreationInProgress = false;
            }
        }

        /// <summary>
        /// The error box appears only for a creation this dialog started. The base handler runs in
        /// every case.
        /// </summary>
        protected override void OnActivateWorkspaceError(object sender, EventArgs e)
        {
            if (IsWorkspaceCreationInProgress)
            {
                MessageBox.ShowError("Something went wrong.\nPlease try again.", "Error");
                IsWorkspaceCreationInProgress = false;
            }
            base.OnActivateWorkspaceError(sender, e);
        }

        /// <summary>
        /// After a creation it logs in automatically only when exactly one DxpServer workspace
        /// exists. With zero or several it just clears the flag, and in every case the base handler
        /// runs afterwards.
        /// </summary>
        protected override void OnWorkspacesLoaded(object sender, EventArgs e)
        {
            if (IsWorkspaceCreationInProgress)
            {
                var workspaces = ConnectionProvider.GetWorkspaces().Where(ws => ws.Type == WorkspaceConnectionType.DxpServer);
                if (workspaces != null && workspaces.Count() == 1)
                {
                    ConnectionProvider.LoginToWorkspace(workspaces.First().Id);
                }
                IsWorkspaceCreationInProgress = false;
            }

            base.OnWorkspacesLoaded(sender, e);
        }

        public bool IsWorkspaceCreationInProgress
        {
            get { return isWorkspaceCreationInProgress; }
            // Setting true again while already in progress restarts the full 11-minute wait from
            // zero.
            set
            {
                if (workspaceCreationWaitTimer.IsEnabled)
                {
                    workspaceCreationWaitTimer.Stop();
                }

                Set(ref isWorkspaceCreationInProgress, value);

                if (isWorkspaceCreationInProgress)
                {
                    workspaceCreationWaitTimer.Start();
                }
            }
        }
        #endregion

        #region Appearance

        public override Melnotro365State State
        {
            // The checks run in priority order: connected, then not logged in, then a DxpServer
            // workspace exists but is not connected, and otherwise no workspace.
            get
            {
                if (ConnectionProvider.IsConnected)
                    return Melnotro365State.Connected;

                if (!ConnectionProvider.LoggedIn)
                    return Melnotro365State.NoLoggedIn;

                if (WorkspaceConnections.Any(ws => ws.Model.Type == WorkspaceConnectionType.DxpServer))
                    return Melnotro365State.NotConnectionToWorkspace;

                return Melnotro365State.NoWorkspace;
            }
        }

        public string Title
        {
            // Shows "Connection" until State is Connected. After that the wording depends on
            // ProjectVm.IsConnectedToWorkspace.
            get
            {
                if (State != Melnotro365State.Connected)
                    return "Connection";
                
                return ProjectVm.IsConnectedToWorkspace ? "Make Available Online" : "Make Available On Server";
            }
        }

        /// <summary>
        /// Replaced by SetExternalFiles.
        /// </summary>
        public ExternalFilesWarningViewModel ExternalFilesWarning { get; set; }

        public ICommand MakeAvailableCommand { get; }

        public ProjectDetailsCloudViewModel ProjectVm { get; }

        /// <summary>
        /// Milliseconds taken by the last validation, whether or not it passed. It keeps its old
        /// value when a CommunicationException escapes the validation.
        /// </summary>
        public long ExecuteElapsedTime { get; private set; }

        private double dialogHeight = UiConstants.Defaults.DialogHeight;
        private double dialogMinHeight = UiConstants.Defaults.DialogMinHeight;
        private double expandableContentHeight;

        public double DialogHeight
        {
            get { return dialogHeight; }
            set { SetLengthForHeightWidth(ref dialogHeight, value, UiConstants.Defaults.DialogHeight, "DialogHeight"); }
        }
        public double DialogMinHeight
        {
            get { return dialogMinHeight; }
            set { SetLengthForHeightWidth(ref dialogMinHeight, value, UiConstants.Defaults.DialogMinHeight, "DialogMinHeight"); }
        }
        #endregion

        #region Execution

        /// <summary>
        /// The stopwatch is passed into Validate and is always stopped in the finally block.
        /// Analytics record the elapsed milliseconds only for a successful validation, before the
        /// event is raised. If an exception is thrown, the code skips the assignment of
        /// ExecuteElapsedTime and goes to the catch block.
        /// </summary>
        private void OnMakeAvailable()
        {
            try
            {
                Stopwatch sw = Stopwatch.StartNew();
                try
                {
                    if (ProjectVm.Validate(projectValidate: true, executionTimer: sw))
                    {
                        PerformanceAnalytics.TrackServerPerformanceScopeFeatureValue("Dialogs.MakeAvailableOnline.Validate", Convert.ToInt32(sw.ElapsedMilliseconds));
                        MakeProjectAvailable?.Invoke(this, new EventArgs());
                    }
                }
                finally
                {
                    sw.Stop();
                }

                ExecuteElapsedTime = sw.ElapsedMilliseconds; //save elapsed time of validation
            }
            catch (CommunicationException e)
            {
                MessageBox.ShowError(e.FlattenMessage(), "Error");
            }
        }

        #endregion

        #region Event handlers
        /// <summary>
        /// Same show and hide arithmetic as in the clone dialog: grow the height first, then shrink
        /// the minimum first.
        /// </summary>
        private void ProjectVm_ExpandableContentVisibleChanged(object sender, VisibleChangedEventArgs e)
        {
            if (e.IsVisible)
            {
                expandableContentHeight = e.ContentSize.Height;
                DialogHeight += expandableContentHeight;
                DialogMinHeight += expandableContentHeight;
            }
            else
            {
                DialogMinHeight -= expandableContentHeight;
                DialogHeight -= expandableContentHeight;
            }
        }


        public void SetExternalFiles(IExternalFiles externalFiles)
        {
            // Each call builds a new warning view model from the given files.
            this.ExternalFilesWarning = new ExternalFilesWarningViewModel(externalFiles);
        }
        #endregion
    }
}
