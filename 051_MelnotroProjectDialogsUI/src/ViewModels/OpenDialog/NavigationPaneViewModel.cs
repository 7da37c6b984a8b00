/*
 * Builds the open dialog's navigation categories, filters them by connection state and keeps one
 * selected category, whose initialize command runs when it is selected. Recent, Shared With Me and
 * Local Projects always exist, along with either a Melnotro 365 category or a Servers category. A
 * cloud category is added the first time a connection is seen. Connection events recompute which
 * categories are shown and re-select the current category type. Every main pane's Navigate event
 * leads to the Local Projects category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Annotations;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.NavigationCategories;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog
{

    /// <summary>
    /// This contains all fields and properties that makes visible navigate pane of open project dialog
    /// </summary>
    [UsedImplicitly]
    public class NavigationPaneViewModel : NotifyPropertyChangedBase
    {
        private readonly ManagedSearchOrBrowseViewModel managedProjects;
        private readonly IUISettingsManager uiSettingsManager;
        private readonly IActiveConnectionProvider connectionProvider;
        /// <summary>
        /// Backing list for the Categories view; it is a plain List, so later insertions and
        /// IsShown changes reach the view only through Categories.Refresh.
        /// </summary>
        private readonly List<NavigationCategoryViewModel> categories;

        private NavigationCategoryViewModel selectedCategory;


        /// <summary>
        /// When SelectedCategory is changed
        /// </summary>
        public event EventHandler CategoryChanged;


        public NavigationPaneViewModel(
            RecentProjectsViewModel recentProjects,
            ManagedSearchOrBrowseViewModel managedProjects,
            LocalProjectsViewModel localProjects,
            Melnotro365PaneViewModel melnotro365,
            NexusServersPaneViewModel nexusServers,
            SharedWithMePaneViewModel sharedWithMeProjects,
            IUISettingsManager uiSettingsManager,
            IProjectService projectService,
            IActiveConnectionProvider connectionProvider)
        {
            this.managedProjects = managedProjects;
            this.uiSettingsManager = uiSettingsManager;
            this.connectionProvider = connectionProvider;
            this.RecentCategory = CreateNavigationCategory("Recent", NavigationCategoryType.Recent, LocationType.Recent, recentProjects);
            this.ThisPcCategory = CreateNavigationCategory("Local Projects", NavigationCategoryType.ThisPC, LocationType.LocalProjects, localProjects);
            this.SharedWithMeCategory = CreateNavigationCategory("Shared With Me", NavigationCategoryType.SharedWithMe, LocationType.SharedWithMe, sharedWithMeProjects);

            // Before the inserts below, the order is Recent, Shared With Me, Local Projects;
            // inserting at index 1 puts the server category right after Recent.
            this.categories = new List<NavigationCategoryViewModel>
                { this.RecentCategory,
                    this.SharedWithMeCategory, this.ThisPcCategory };

            // Exactly one of Melnotro365Category and NexusServersCategory is created; the other
            // stays null.
            if (projectService.IsSupportMelnotro365())
            {
                this.Melnotro365Category = this.CreateNavigationCategory("Melnotro 365", NavigationCategoryType.Server, LocationType.NexusServers, melnotro365);
                this.categories.Insert(1, this.Melnotro365Category);
            }
            else
            {
                this.NexusServersCategory = this.CreateNavigationCategory("Servers", NavigationCategoryType.Server, LocationType.BaikalServers, nexusServers);
                this.categories.Insert(1, this.NexusServersCategory);
            }


            // Runs before the view is created, so a cloud category for an existing connection is
            // already in the list and the IsShown flags are set for the first filter pass.
            UpdateCategoriesVisibleState();

            this.Categories = CollectionViewSource.GetDefaultView(this.categories);
            this.Categories.Filter = CategoryFilter;

            connectionProvider.OnPortalLoggedIn += ConnectionChangeStateHandler;
            connectionProvider.OnDxpServerConnectChanged += ConnectionChangeStateHandler;
        }


        private void TryAddCloudCategory()
        {
            // The cloud category is created once, on the first call made while connected; it is
            // never removed from the list, only hidden when the connection drops.
            if (!connectionProvider.IsConnected || (CloudCategory != null))
            {
                return;
            }

            var locationType = connectionProvider.IsWorkspace ? LocationType.NexusServers : LocationType.ManagedServer;
            CloudCategory = CreateNavigationCategory(managedProjects.ServerName, NavigationCategoryType.Server,
                                                     locationType, managedProjects);
            // Index 1 puts it right after Recent, giving for example Recent, cloud, Servers,
            // Shared With Me, Local Projects.
            categories.Insert(1, CloudCategory);
        }


        public NavigationCategoryViewModel RecentCategory { get; }


        /// <summary>
        /// Can be add only if user is connected. Can be Server or Local Server category
        /// </summary>
        public NavigationCategoryViewModel CloudCategory { get; set; }


        public NavigationCategoryViewModel ThisPcCategory { get; }

        public NavigationCategoryViewModel SharedWithMeCategory { get; }

        /// <summary>
        /// Can be add only if user is not connected
        /// </summary>
        public NavigationCategoryViewModel Melnotro365Category { get; }

        public NavigationCategoryViewModel NexusServersCategory { get; }


        public ICollectionView Categories { get; }

        public NavigationCategoryViewModel SelectedCategory
        {
            get { return this.selectedCategory; }
            set
            {
                // Assigning null keeps the current category; CategoryChanged is then raised with a
                // null sender on every assignment, even when the category has not changed.
                SetAndRunTask(ref selectedCategory, value ?? selectedCategory, CategoryIsSelected);

                CategoryChanged?.Invoke(null, new EventArgs());
            }
        }


        private Task CategoryIsSelected()
        {
            // InitializeCommand must be an AsyncCommand<object>, or the cast throws; the returned
            // task is what SetAndRunTask runs for the newly selected category.
            return ((AsyncCommand<object>)SelectedCategory.InitializeCommand).ExecuteAsync(null);
        }


        private void ConnectionChangeStateHandler(object sender, EventArgs e)
        {
            UpdateCategoriesVisibleState();
            // Re-applies CategoryFilter so the new IsShown flags and any newly inserted cloud
            // category show up.
            Categories.Refresh();

            // A server selection moves to CloudCategory, and the setter keeps the current one if
            // CloudCategory is still null; a Shared With Me selection is reassigned to itself so
            // the setter runs again.
            switch (this.SelectedCategory.Type)
            {
                case NavigationCategoryType.Server:
                    this.SelectedCategory = this.CloudCategory;
                    break;

                case NavigationCategoryType.SharedWithMe:
                    this.SelectedCategory = this.SharedWithMeCategory;
                    break;
            }
        }


        /// <summary>
        /// The server and Melnotro 365 categories show only while disconnected; the cloud category
        /// shows only while connected.
        /// </summary>
        private void UpdateCategoriesVisibleState()
        {
            TryAddCloudCategory();

            if (this.NexusServersCategory != null)
            {
                this.NexusServersCategory.IsShown = !connectionProvider.IsConnected;
            }
            if (this.Melnotro365Category != null)
            {
                this.Melnotro365Category.IsShown = !connectionProvider.IsConnected;
            }
            if (this.CloudCategory != null)
            {
                this.CloudCategory.IsShown = connectionProvider.IsConnected;
            }
        }


        private bool CategoryFilter(object category)
        {
            return (category as NavigationCategoryViewModel)?.IsShown ?? false;
        }


        internal void SaveUISettings()
        {
            this.RecentCategory.MainPane.SaveUISettings();
            this.CloudCategory?.MainPane.SaveUISettings();
            this.ThisPcCategory.MainPane.SaveUISettings();
            this.SharedWithMeCategory?.MainPane.SaveUISettings();

            // The category is stored by its enum name, which LoadUISettings parses back with
            // Enum.TryParse.
            this.uiSettingsManager.SaveProperty("OpenProjectDialog", "SelectedCategory", this.SelectedCategory.Type.ToString());

            // Writing False means the server category is promoted only until the first save.
            this.uiSettingsManager.SaveProperty("OpenProjectDialog", promoteServerCategorySettingName, bool.FalseString);
        }


        internal void LoadUISettings(string focusedCategory)
        {
            this.RecentCategory.MainPane.LoadUISettings();
            this.CloudCategory?.MainPane.LoadUISettings();
            this.ThisPcCategory.MainPane.LoadUISettings();
            this.SharedWithMeCategory?.MainPane.LoadUISettings();

            // The setting defaults to True when it is absent, so the first load selects the server
            // category; a value that cannot be parsed leaves promoteServerCategory false.
            bool.TryParse(this.uiSettingsManager.LoadProperty("OpenProjectDialog", promoteServerCategorySettingName, bool.TrueString), out var promoteServerCategory);

            NavigationCategoryViewModel selectedCategory = null;
            // Promotion comes first, then the focusedCategory argument, then the remembered
            // category, which defaults to Recent's type name.
            var focusedOrRemembered = promoteServerCategory
                                          ? NavigationCategoryType.Server.ToString()
                                          : focusedCategory ?? this.uiSettingsManager.LoadProperty("OpenProjectDialog", "SelectedCategory", this.RecentCategory.Type.ToString())
                ;
            if (Enum.TryParse(focusedOrRemembered, out NavigationCategoryType selectedCategoryType))
            {
                // Searches the filtered view, so hidden categories are skipped, and a "Server"
                // value matches whichever server-type category is shown for the current connection
                // state.
                selectedCategory = Categories.OfType<NavigationCategoryViewModel>()
                                             .FirstOrDefault(category => category.Type == selectedCategoryType);
            }

            // A value that cannot be parsed, or one that matches no visible category, falls back
            // to Recent.
            this.SelectedCategory = selectedCategory ?? this.RecentCategory;
        }

        /// <summary>
        /// Setting to remeber always default category is Server
        /// </summary>
        private readonly string promoteServerCategorySettingName = "PromoteServerCategory";

        private NavigationCategoryViewModel CreateNavigationCategory(string name, NavigationCategoryType type, LocationType location, MainPaneBaseViewModel mainPane)
        {
            // Every pane passed here, the cloud pane included, is subscribed to the same
            // navigation handler.
            mainPane.Navigate += MainPaneNavigate;
            return new NavigationCategoryViewModel(name, type, location, mainPane);
        }


        /// <summary>
        /// A path requested by any pane is opened in the Local Projects pane, and the selection
        /// switches there; the navigation task is started but not awaited.
        /// </summary>
        private void MainPaneNavigate(object sender, string path)
        {
            ((LocalProjectsViewModel)(object)ThisPcCategory.MainPane).NavigateToPathAsync(path);
            SelectedCategory = ThisPcCategory;
        }
    }
}
