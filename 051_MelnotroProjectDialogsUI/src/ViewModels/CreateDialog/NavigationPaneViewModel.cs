/*
 * Navigation pane for the create-project dialog. It resolves the category view models from an
 * Autofac lifetime scope and exposes them through a collection view filtered by each category's
 * IsShown. Changing the selection unselects every category and selects the new one. Connection
 * events from the active-connection provider re-filter the list and reload templates, because
 * which categories show and which server templates exist depend on the connection. LoadUISettings
 * picks the starting category from an explicit name or stored preferences, and SaveUISettings
 * writes the chosen storage kind and a non-default local folder back to the preference service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Enums;
using Melnotro.Edp.Interfaces.WorkspaceManager;
using Autofac;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog
{
    public class NavigationPaneViewModel : NotifyPropertyChangedBase
    {
        private readonly IPreferenceService preferenceService;
        private readonly IProjectService projectService;
        /// <summary>
        /// The cloud, VCS and local categories are also kept as fields because settings loading,
        /// saving and default selection refer to them directly. categoryVcs stays null when version
        /// control is disabled.
        /// </summary>
        private readonly CreateProjectCategoryCloudViewModel categoryCloud;
        private readonly CreateProjectCategoryVcsViewModel categoryVcs;
        private readonly CreateProjectCategoryLocalViewModel categoryLocal;
        private readonly List<CategoryBaseViewModel> categories;
        private CategoryBaseViewModel selectedCategory;

        public NavigationPaneViewModel(ILifetimeScope lifetimeScope, IActiveConnectionProvider connectionProvider,
            IPreferenceService preferenceService, IVersionControlProvider vcsProvider, IProjectService projectService)
        {
            this.preferenceService = preferenceService;
            this.projectService = projectService;
            this.categories = new List<CategoryBaseViewModel>();

            // The list order is cloud, then either the Melnotro365 or the Nexus servers category,
            // then VCS if enabled, then local. This is the display order before filtering.
            this.categoryCloud = lifetimeScope.Resolve<CreateProjectCategoryCloudViewModel>();
            this.categories.Add(this.categoryCloud);

            if (projectService.IsSupportMelnotro365())
            {
                this.categories.Add(lifetimeScope.Resolve<CreateProjectCategoryMelnotro365ViewModel>());
            }
            else
            {
                this.categories.Add(lifetimeScope.Resolve<CreateProjectCategoryNexusServersViewModel>());
            }

            if (vcsProvider.IsVcsEnabled())
            {
                this.categoryVcs = lifetimeScope.Resolve<CreateProjectCategoryVcsViewModel>();
                this.categories.Add(this.categoryVcs);
            }

            this.categoryLocal = lifetimeScope.Resolve<CreateProjectCategoryLocalViewModel>();
            this.categories.Add(this.categoryLocal);

            this.Categories = CollectionViewSource.GetDefaultView(this.categories);
            this.Categories.Filter = CategoryFilter;

            // Enumerating the filtered view loads templates only for categories shown at
            // construction time. The as-cast skips entries that are not
            // CreateProjectCategoryBaseViewModel.
            foreach (var prjTypes in this.Categories)
            {
                (prjTypes as CreateProjectCategoryBaseViewModel
                    )?.InitProjectType();
            }
            
            // All three connection events share one handler, so login, server connection changes
            // and takeover of project creation trigger the same refresh.
            connectionProvider.OnPortalLoggedIn += this.ConnectionStateChangeHandler;
            connectionProvider.OnDxpServerConnectChanged += this.ConnectionStateChangeHandler;
            connectionProvider.OnProjectCreationTakenOver += this.ConnectionStateChangeHandler;
        }

        /// <summary>
        /// Re-applies the IsShown filter first, so the template reload below runs only on
        /// categories visible after the change. When the cloud category is shown, it becomes the
        /// selection.
        /// </summary>
        private void ConnectionStateChangeHandler(object sender, EventArgs e)
        {
            this.Categories.Refresh();
            if (this.categoryCloud.IsShown)
            {
                this.SelectedCategory = this.categoryCloud;
            }

            foreach (var prjTypes in this.Categories.OfType<CreateProjectCategoryBaseViewModel>()
            )
                prjTypes.InitProjectType();
        }

        /// <summary>
        /// Entries that are not CategoryBaseViewModel are filtered out.
        /// </summary>
        private bool CategoryFilter(object category) => (category as CategoryBaseViewModel)?.IsShown ?? false;

        public ICollectionView Categories { get; }

        public CategoryBaseViewModel SelectedCategory
        {
            get { return this.selectedCategory; }
            // Assigning null keeps the previous category, so null never clears an existing
            // selection.
            set { SetAndRun(ref this.selectedCategory, value ?? this.selectedCategory, OnCategoryChanged); }
        }

        /// <summary>
        /// Unselects every category, shown or hidden, before selecting the new one, so this pane
        /// leaves only one category selected.
        /// </summary>
        private void OnCategoryChanged()
        {
            this.categories.ForEach(c => c.UnSelect());
            this.SelectedCategory.Select();
        }

        /// <summary>
        /// Maps the selected category to a storage kind. Any category that matches none of the
        /// three cases leaves the kind null, and then nothing is saved.
        /// </summary>
        internal void SaveUISettings()
        {
            var selectedStorage = this.SelectedCategory;
            {
                TStorageKind? selectedStorageKind;
                switch (selectedStorage)
                {
                    case CreateProjectCategoryCloudViewModel _:
                        selectedStorageKind = TStorageKind.Cloud;
                        break;
                    case CreateProjectCategoryVcsViewModel _:
                        selectedStorageKind = TStorageKind.VCS;
                        break;
                    case CreateProjectCategoryLocalViewModel _:
                        selectedStorageKind = TStorageKind.Local;
                        break;
                    default:
                        selectedStorageKind = null;
                        break;
                }

                if (selectedStorageKind.HasValue)
                {
                    this.preferenceService.StorageKind = selectedStorageKind.Value;

                    // The local folder is stored only when it differs from the service's project
                    // path, so the default path is not written into preferences. string.Equals
                    // here is ordinal and case-sensitive.
                    if (this.SelectedCategory is CreateProjectCategoryBaseViewModel selectedCategory &&
                        !string.Equals(selectedCategory.Project.LocalStorage, this.projectService.GetProjectPath()))
                    {
                        this.preferenceService.LocalStorage = selectedCategory.Project.LocalStorage;
                    }
                }     
            }
        }

        /// <summary>
        /// focusedCategory takes precedence. If it does not parse as a NavigationCategoryType, null
        /// included, the stored storage kind is used instead. A Server choice is dropped when the
        /// cloud category is hidden, and a VCS choice when version control is disabled, leaving the
        /// fallback to decide.
        /// </summary>
        internal void LoadUISettings(string focusedCategory)
        {
            NavigationCategoryType cat;

            if (Enum.TryParse(focusedCategory, out cat) || GetCategoryTypeFromPreferences(out cat))
            {
                switch (cat)
                {
                    case NavigationCategoryType.Server:
                        if (this.categoryCloud != null && this.categoryCloud.IsShown)
                        {
                            this.SelectedCategory = this.categoryCloud;
                        }
                        break;
                    case NavigationCategoryType.VCS:
                        if (this.categoryVcs != null)
                        {
                            this.SelectedCategory = this.categoryVcs;
                        }
                        break;
                    case NavigationCategoryType.Local:
                        this.SelectedCategory = this.categoryLocal;
                        break;
                }
            }
      
            // Falls back only when nothing is selected yet. An earlier selection, such as one made
            // by a connection event, is kept.
            this.SelectedCategory = this.SelectedCategory ?? this.GetDefaultCategory();
        }

        /// <summary>
        /// Returns false for any storage kind other than Cloud, VCS or Local. In that case the
        /// Local written to the out parameter only satisfies definite assignment, and the caller
        /// ignores it.
        /// </summary>
        private bool GetCategoryTypeFromPreferences(out NavigationCategoryType categoryType)
        {
            switch (this.preferenceService.StorageKind)
            {
                case TStorageKind.Cloud:
                    categoryType = NavigationCategoryType.Server;
                    return true;
                case TStorageKind.VCS:
                    categoryType = NavigationCategoryType.VCS;
                    return true;
                case TStorageKind.Local:
                    categoryType = NavigationCategoryType.Local;
                    return true;
                default:
                    categoryType = NavigationCategoryType.Local;
                    return false;
            }
        }

        /// <summary>
        /// Cloud when it is shown, otherwise the local category, which the constructor resolves
        /// unconditionally.
        /// </summary>
        private CategoryBaseViewModel GetDefaultCategory()
        {
            return this.categoryCloud.IsShown ? (CategoryBaseViewModel)this.categoryCloud : this.categoryLocal;
        }
    }
}
