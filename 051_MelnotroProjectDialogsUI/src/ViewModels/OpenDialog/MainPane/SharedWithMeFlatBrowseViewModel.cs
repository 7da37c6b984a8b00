/*
 * Grid pane listing projects shared with the signed-in user, fetched from the sharing service.
 * DoInitializeAsync loads once when logged in, and portal login or logout after that reloads the
 * list. Fetched items stay in originalProjectsList, and Search copies the matching ones into the
 * displayed Projects. State is derived from login status, fetch progress and whether the master
 * list is empty, and is raised by name after each load. IsBusy also follows the project factory's
 * repository-parameter events, set through MainThreadHelper.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Helpers;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.SharingServiceProxy;
using System.Collections.Generic;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane
{
    public class SharedWithMeFlatBrowseViewModel : GridPaneBaseViewModel
    {
        private readonly ISelectedItemManagerViewModel selectedItemManager;
        /// <summary>
        /// Master copy of fetched projects; Projects is a filtered view of it, so clearing a search
        /// needs no new request.
        /// </summary>
        private readonly List<SharedProjectViewModel> originalProjectsList = new List<SharedProjectViewModel>();
        private readonly IActiveConnectionProvider activeConnectionProvider;
        private readonly IUISettingsManager uiSettingsManager;
        private readonly SharedProjectViewModelFactory projectViewModelFactory;
        /// <summary>
        /// Login and logout events are ignored until this is set, because DoInitializeAsync does
        /// the first fetch itself.
        /// </summary>
        private bool isInitialized;
        private SharedProjectViewModel selectedProject;
        /// <summary>
        /// True while the request is running, so State does not report NoSharedProjects during
        /// loading.
        /// </summary>
        private bool isBusyGetSharedProjects;

        public string LearnMoreParams { get; } = "sharing";
        public ObservableCollectionEx<SharedProjectViewModel> Projects { get; } = new ObservableCollectionEx<SharedProjectViewModel>();

        public SharedWithMeFlatBrowseViewModel(IActiveConnectionProvider activeConnectionProvider, ISelectedItemManagerViewModel selectedItemManager, IUISettingsManager uiSettingsManager, SharedProjectViewModelFactory projectViewModelFactory)
        {
            this.selectedItemManager = selectedItemManager;
            this.activeConnectionProvider = activeConnectionProvider;
            this.uiSettingsManager = uiSettingsManager;
            this.projectViewModelFactory = projectViewModelFactory;
            SignInCommand = new SimpleCommand(OnSignIn);
            SignUpCommand = new SimpleCommand(() => PerformSignUp());
            LearnMoreCommand = new RelayCommand<object>(LearnMore);
            OpenSelectedItemCommand = selectedItemManager.OpenCommand;

            this.projectViewModelFactory.OnStartGetRepositoryParams += ProjectViewModelFactory_OnStartGetRepositoryParams;
            this.projectViewModelFactory.OnGetRepositoryParamsComplete += ProjectViewModelFactory_OnGetRepositoryParamsComplete;

            // Login and logout share one handler, which reloads when logged in and always
            // refreshes State.
            this.activeConnectionProvider.OnPortalLoggedIn += OnPortalLoggedInChanged;
            this.activeConnectionProvider.OnPortalLoggedOut += OnPortalLoggedInChanged;
        }

        /// <summary>
        /// Null or empty text restores the full list; otherwise the match is a case-insensitive
        /// substring of Name, so "amp" matches "Amplifier".
        /// </summary>
        internal void Search(string searchText)
        {
            Projects.Clear();

            if (string.IsNullOrEmpty(searchText))
            {
                Projects.AddRangeSuppressChangeEvents(originalProjectsList);
                return;
            }

            Projects.AddRangeSuppressChangeEvents(originalProjectsList.Where(p => p.Name.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0));
        }

        private void ProjectViewModelFactory_OnGetRepositoryParamsComplete(object sender, EventArgs e)
        {
            MainThreadHelper.Invoke(() => IsBusy = false);
        }

        private void ProjectViewModelFactory_OnStartGetRepositoryParams(object sender, EventArgs e)
        {
            MainThreadHelper.Invoke(() => IsBusy = true);
        }

        /// <summary>
        /// Checks run in order: being logged out wins, then an empty list with no fetch running
        /// gives NoSharedProjects.
        /// </summary>
        public SharedWithMePaneState State
        {
            get
            {
                if (!LoggedIn)
                    return SharedWithMePaneState.NoLoggedIn;

                if (!isBusyGetSharedProjects && !originalProjectsList.Any())
                    return SharedWithMePaneState.NoSharedProjects;

                return SharedWithMePaneState.Normal;
            }
        }

        /// <summary>
        /// A null provider counts as logged out.
        /// </summary>
        private bool LoggedIn => activeConnectionProvider?.LoggedIn ?? false;

        public ICommand SignInCommand { get; }
        public ICommand SignUpCommand { get; }
        public ICommand LearnMoreCommand { get; }
        public ICommand OpenSelectedItemCommand { get; }

        private void OnSignIn()
        {
            activeConnectionProvider.SignIn();
        }

        private void PerformSignUp()
        {
            activeConnectionProvider.SignUp();
        }

        /// <summary>
        /// "page?anchor" splits into page and anchor. Text with no '?' or with more than one '?' is
        /// passed whole as the page with an empty anchor. Null or empty input passes both as empty.
        /// The default LearnMoreParams "sharing" gives page "sharing" and no anchor.
        /// </summary>
        private void LearnMore(object urlParameters)
        {
            var urlParametersString = urlParameters?.ToString();

            var learnMoreUrl = string.Empty;
            var learnMoreAnchorUrl = string.Empty;

            if (!string.IsNullOrEmpty(urlParametersString))
            {
                var pageParameters = urlParametersString.Split(new[] { '?' }, StringSplitOptions.None);
                if (pageParameters.Length == 2)
                {
                    learnMoreUrl = pageParameters[0];
                    learnMoreAnchorUrl = pageParameters[1];
                }
                else
                {
                    learnMoreUrl = urlParametersString;
                }
            }
            DXP.Utils.OpenA365LearnMorePage(learnMoreUrl, learnMoreAnchorUrl);
        }

        public SharedProjectViewModel SelectedProject
        {
            get => selectedProject;
            set => SetAndRun(ref selectedProject, value, () => selectedItemManager.Entity = selectedProject);
        }

        protected override async Task DoInitializeAsync(CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            // Runs before the isInitialized check, so each activation pushes the current
            // selection.
            selectedItemManager.Entity = SelectedProject ?? (NotifyPropertyChangedBase)this;

            if (isInitialized)
                return;

            // When logged out nothing is fetched, but the pane is still marked initialized, so a
            // later login loads through OnPortalLoggedInChanged.
            if (LoggedIn)
                await GetSharedProjects(cancellationToken);

            // Also covers the logged-out path, where GetSharedProjects never raises State.
            RaisePropertyChanged("State");
            isInitialized = true;
            sw.Stop();
            PerformanceAnalytics.TrackServerPerformanceScopeFeatureValue("OpenProjectDialog.Load.Server", Convert.ToInt32(sw.ElapsedMilliseconds));
        }

        private async Task GetSharedProjects(CancellationToken cancellationToken)
        {
            const string type = "Project";

            isBusyGetSharedProjects = true;
            // Both lists are emptied before the request, so a failed or empty result leaves the
            // pane empty.
            Projects.Clear();
            originalProjectsList.Clear();

            List<DTOSubject> resources;
            try
            {
                // A new client is built on each call from the provider's sharing service URL, and
                // the session id goes with the request.
                var client = new SharingServiceClientRest(activeConnectionProvider.GetSharingServiceUrl(), "1.0");
                resources = await client.GetSharedWithMe(activeConnectionProvider.GlobalSessionId, null, 0, 0, type);
            }
            finally
            {
                // Reset before the early return, so State can report NoSharedProjects when nothing
                // came back or the request failed.
                isBusyGetSharedProjects = false;
            }

            // A null or empty result, or a cancelled token, leaves both lists empty.
            if (resources == null || !resources.Any() || cancellationToken.IsCancellationRequested)
                return;

            originalProjectsList.AddRange(resources.Select(i => projectViewModelFactory.Create(i)));
            Projects.AddRangeSuppressChangeEvents(originalProjectsList);
            RaisePropertyChanged("State");
        }

        /// <summary>
        /// Runs as an async void event handler. Fetch exceptions are caught inside, and
        /// isInitialized ensures a CancellationSource exists before its token is read.
        /// </summary>
        private async void OnPortalLoggedInChanged(object sender, EventArgs e)
        {
            if (!isInitialized) return;

            if (LoggedIn)
            {
                try
                {
                    await GetSharedProjects(CancellationSource.Token);
                }
                catch (Exception)
                {
                    // The pane stays empty when the sharing service request does not succeed.
                }
            }

            // Also raised after logout, so State switches to NoLoggedIn.
            RaisePropertyChanged("State");
        }

        internal override void LoadUISettings()
        {
            // Load and Save use the same dialog and grid keys, so the column layout round-trips.
            uiSettingsManager.LoadColumnsState(Columns, "OpenProjectDialog", "SharedWithMeGrid");
        }

        internal override void SaveUISettings()
        {
            uiSettingsManager.SaveColumnsState(Columns, "OpenProjectDialog", "SharedWithMeGrid");
        }
    }
}
