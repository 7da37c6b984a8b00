/*
 * Drives the share dialog's navigation pane: it lists the share categories, tracks which one is
 * selected, and routes the Share and Cancel buttons to the view model behind the selected
 * category. The constructor builds the snapshot category and wires up both the connection events
 * and the share-status events of the three category view models. Initialize must then be called
 * with the model, because it adds the project category, builds the filtered view and makes the
 * first selection. Selecting a category resets the previous one and runs the new one's initialize
 * command with the model. Each category reports its panel visibility, button enablement and button
 * title back through HandleShareActionStatus.
 */
using Melnotro.Controls.Wpf;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.MainPane;
using Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog.ShareCategories;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

namespace Melnotro.ProjectDialogs.UI.ViewModels.ShareDialog
{
    public class ShareNavigationPaneViewModel : NotifyPropertyChangedBase
    {
        private readonly IUISettingsManager uiSettingsManager;
        private readonly IActiveConnectionProvider connectionProvider;
        /// <summary>
        /// Backing list for Categories; after Initialize it holds the project category at index 0,
        /// followed by the snapshot category.
        /// </summary>
        private readonly List<ShareCategoryViewModel> categories;

        private readonly ShareSnapshotViewModel shareSnapshotVm;
        private readonly ShareProjectViewModel shareProjectVm;
        private readonly ShareSharedWithMeProjectViewModel sharedWithMeProjectVm;

        private readonly IMainDialogService dialogService;

        /// <summary>
        /// Set by Initialize and read by PerformShare and CategoryIsSelected, so those need
        /// Initialize to have run first.
        /// </summary>
        private ShareProjectModel model;
        private ShareCategoryViewModel selectedCategory;
        /// <summary>
        /// Copied from the latest share-status event; these back the can-execute checks of
        /// ShareCommand and CancelCommand.
        /// </summary>
        private bool isEnableSend;
        private bool isEnableCancel;

        private bool isShownSharePanel;
        private string shareButtonTitle;

        public ShareNavigationPaneViewModel(
            ShareProjectViewModel shareProject,
            ShareSnapshotViewModel shareSnapshot,
            ShareSharedWithMeProjectViewModel sharedWithMeProjectViewModel,
            IUISettingsManager uiSettingsManager,
            IActiveConnectionProvider connectionProvider,
            IMainDialogService dialogService)
        {
            this.uiSettingsManager = uiSettingsManager;
            this.connectionProvider = connectionProvider;
            this.dialogService = dialogService;

            this.shareSnapshotVm = shareSnapshot;
            this.shareProjectVm = shareProject;
            this.sharedWithMeProjectVm = sharedWithMeProjectViewModel;
            this.CreateSnapshotCategory = new ShareCategoryViewModel(
                "Snapshot on the Web",
                ShareCategoryType.Snapshot,
                this.shareSnapshotVm);

            this.categories = new List<ShareCategoryViewModel>
            {
                this.CreateSnapshotCategory,
            };

            // A connection change only refreshes the category view, which re-runs CategoryFilter
            // against each category's IsShown.
            this.connectionProvider.OnPortalLoggedIn += ConnectionChangeStateHandler;
            this.connectionProvider.OnDxpServerConnectChanged += ConnectionChangeStateHandler;

            // All three category view models report through the same handler, so the latest event
            // wins, whichever category raised it.
            this.shareSnapshotVm.OnShareActionStatus += HandleShareActionStatus;
            this.shareProjectVm.OnShareActionStatus += HandleShareActionStatus;
            this.sharedWithMeProjectVm.OnShareActionStatus += HandleShareActionStatus;

            // With concurrent executions off, a second click cannot start another share while one
            // is still running.
            this.ShareCommand = new AsyncCommand(
                performActionAsync: this.PerformShare,
                canExecuteFn: () => this.isEnableSend,
                allowCancellation: false,
                allowConcurrentExecutions: false);

            this.CancelCommand = new SimpleCommand(
                this.PerformCancelSharing,
                () => { return this.isEnableCancel; });
        }

        /// <summary>
        /// A project shared with the current user gets the shared-with-me view model and any other
        /// gets the owner's share view model, both under the same title.
        /// </summary>
        public void Initialize(ShareProjectModel model)
        {
            this.model = model;
            // On the first call ProjectShareCategory is still null and the list holds no null
            // entry, so nothing is removed.
            this.categories.Remove(this.ProjectShareCategory);
            if (model.IsSharedWithMe)
            {
                this.ProjectShareCategory = new ShareCategoryViewModel(
                    "Share Project",
                    ShareCategoryType.Project,
                    this.sharedWithMeProjectVm);
            }
            else
            {
                this.ProjectShareCategory = new ShareCategoryViewModel(
                    "Share Project",
                    ShareCategoryType.Project,
                    this.shareProjectVm);
            }

            // The project category from an earlier call was removed above, so only one is listed.
            this.categories.Insert(0, this.ProjectShareCategory);

            // IsShown is only ever set to false here; the filter below then drops the snapshot
            // category from the view.
            if (model.IsSnapshotDisabled)
            {
                this.CreateSnapshotCategory.IsShown = false;
            }
            
            // GetDefaultView returns the list's default collection view, and the filter hides
            // every category whose IsShown is false.
            this.Categories = CollectionViewSource.GetDefaultView(this.categories);
            this.Categories.Filter = this.CategoryFilter;

            this.RaisePropertyChanged(nameof(this.Categories));

            // Going through the property setter runs the project category's initialize command and
            // sets the button title.
            this.SelectedCategory = this.ProjectShareCategory;
        }

        public AsyncCommand ShareCommand { get; }

        public ICommand CancelCommand { get; }

        public ShareCategoryViewModel ProjectShareCategory { get; private set; }

        public ShareCategoryViewModel CreateSnapshotCategory { get; set; }

        public ICollectionView Categories { get; private set; }

        public ShareCategoryViewModel SelectedCategory
        {
            get => this.selectedCategory;
            set
            {
                // The old category is reset only when the selection really changes; assigning null
                // keeps the current selection.
                if (this.selectedCategory != value)
                {
                    this.CategoryIsUnselected(this.selectedCategory);
                }

                this.SetAndRunTask(ref this.selectedCategory, value ?? this.selectedCategory, this.CategoryIsSelected);
                // The title is recomputed from the category type on every assignment, replacing
                // any ActionName set earlier by a status event. This dereferences
                // SelectedCategory, so it relies on a category having been selected before.
                this.UpdateUiControls();
            }
        }

        private void UpdateUiControls()
        {
            this.ShareButtonTitle = this.SelectedCategory.Type == ShareCategoryType.Snapshot
                ? "Send"
                : "Share";
        }

        /// <summary>
        /// Each event replaces all three flags at once. An empty or null ActionName keeps the
        /// current title. RaiseCanExecuteChanged makes the Share button read isEnableSend again.
        /// </summary>
        private void HandleShareActionStatus(object sender, ShareActionStatusArg arg)
        {
            this.IsShownSharePanel = arg.IsShown;
            this.isEnableSend = arg.IsEnableSend;
            this.isEnableCancel = arg.IsEnableCancel;
            if (!string.IsNullOrEmpty(arg.ActionName))
            {
                this.ShareButtonTitle = arg.ActionName;
            }

            this.ShareCommand.RaiseCanExecuteChanged();
        }

        public bool IsShownSharePanel
        {
            get => this.isShownSharePanel;
            private set => Set(ref this.isShownSharePanel, value, nameof(this.IsShownSharePanel));
        }

        public string ShareButtonTitle
        {
            get => this.shareButtonTitle;
            set => Set(ref this.shareButtonTitle, value, nameof(this.ShareButtonTitle));
        }

        /// <summary>
        /// The current ShareButtonTitle is passed to project sharing, so a label a category set
        /// through ActionName is handed back to that category.
        /// </summary>
        private async Task PerformShare()
        {
            if (this.SelectedCategory.Type == ShareCategoryType.Snapshot)
            {
                await this.shareSnapshotVm.ShareViaEmail();
            }
            else if (model.IsSharedWithMe)
            {
                await this.sharedWithMeProjectVm.Share(this.ShareButtonTitle);
            }
            else
            {
                await this.shareProjectVm.Share(this.ShareButtonTitle);
            }
        }

        protected virtual void PerformCancelSharing()
        {
            this.dialogService.Close();
        }

        /// <summary>
        /// Passes the model stored by Initialize to the selected category's initialize command.
        /// </summary>
        private Task CategoryIsSelected()
        {
            return this.SelectedCategory.InitializeCommand.ExecuteAsync(this.model);
        }

        private Task CategoryIsUnselected(ShareCategoryViewModel category)
        {
            // When there is no previous category, as on the first selection, this returns null and
            // does nothing.
            return category?.ResetStateCommand.ExecuteAsync(null);
        }

        private void ConnectionChangeStateHandler(object sender, System.EventArgs e)
        {
            this.Categories?.Refresh();
        }

        /// <summary>
        /// Any object that is not a ShareCategoryViewModel is filtered out.
        /// </summary>
        private bool CategoryFilter(object category)
        {
            return (category as ShareCategoryViewModel)?.IsShown ?? false;
        }
    }
}
