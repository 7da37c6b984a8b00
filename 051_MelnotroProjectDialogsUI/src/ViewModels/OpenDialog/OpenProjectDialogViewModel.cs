/*
 * Top-level view model of the open project dialog, which holds the navigation pane, the info pane
 * and the selection manager and saves the dialog's size and layout. Each category change hides and
 * disables the info pane for Shared With Me and shows and enables it for every other category. The
 * browse command hides this dialog while the standard browse provider runs, then either opens the
 * chosen path through IDialogCommands or closes the dialog. Saving and loading store the dialog's
 * own properties under "OpenProjectDialog" and then pass on to the navigation pane.
 */
using DevExpress.Mvvm;
using Melnotro.Dxp.Annotations;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Helpers;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Interfaces;
using System;
using System.Windows.Input;
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog
{
    /// <summary>
    /// This contains all fields and properties that makes visible open project dialog
    /// </summary>
    [UsedImplicitly]
    public class OpenProjectDialogViewModel : DialogViewModelBase
    {
        private readonly IUISettingsManager uiSettingsManager;
        private readonly IMainDialogService dialogService;
        private readonly IBrowseProvider browseProvider;
        private readonly IDialogCommands dialogCommands;

        private bool isInfoPaneVisible;
        private bool isInfoPanelEnabled;
        public OpenProjectDialogViewModel(
            NavigationPaneViewModel navigationPane,
            InfoPaneViewModel infoPane,
            ISelectedItemManagerViewModel selectedItemManager,
            IUISettingsManager uiSettingsManager,
            IMainDialogService dialogService,
            IBrowseProvider browseProvider,
            IDialogCommands dialogCommands)
        {
            this.NavigationPane = navigationPane;
            this.ProjectInfoPane = infoPane;
            this.SelectedItemManager = selectedItemManager;
            this.uiSettingsManager = uiSettingsManager;
            this.dialogService = dialogService;
            this.browseProvider = browseProvider;
            this.dialogCommands = dialogCommands;

            this.BrowseStandardDialogCommand = new SimpleCommand(BrowseStandardDialog);

            this.UpAltCommand = new SimpleCommand(UpAlt);

            // Subscribed in the constructor, so the info pane state follows every SelectedCategory
            // assignment, including the one made while loading settings.
            this.NavigationPane.CategoryChanged += NavigationPane_CategoryChanged;
        }

        private void NavigationPane_CategoryChanged(object sender, EventArgs e)
        {
            if (NavigationPane.SelectedCategory.Type == Enums.NavigationCategoryType.SharedWithMe)
            {
                IsInfoPanelEnabled = false;
                IsInfoPaneVisible = false;
            }
            else
            {
                IsInfoPanelEnabled = true;
                IsInfoPaneVisible = true;
            }
        }

        public NavigationPaneViewModel NavigationPane { get; }


        public InfoPaneViewModel ProjectInfoPane { get; }


        public bool IsInfoPaneVisible
        {
            get { return isInfoPaneVisible; }
            set { Set(ref isInfoPaneVisible, value); }
        }


        public bool IsInfoPanelEnabled
        {
            get { return isInfoPanelEnabled; }
            set { Set(ref isInfoPanelEnabled, value); }
        }

        public ISelectedItemManagerViewModel SelectedItemManager { get; }


        /// <summary>
        /// The default width is also the value passed to SetLengthForHeightWidth by the setter below.
        /// </summary>
        private double dialogWidth = UiSettingsConstants.Defaults.DialogWidth;

        public double DialogWidth
        {
            get { return dialogWidth; }

            set
            {
                SetLengthForHeightWidth(ref dialogWidth, value, UiSettingsConstants.Defaults.DialogWidth, "DialogWidth");
            }
        }

        /// <summary>
        /// The default height is also the value passed to SetLengthForHeightWidth by the setter below.
        /// </summary>
        private double dialogHeight = UiSettingsConstants.Defaults.DialogHeight;

        public double DialogHeight
        {
            get { return dialogHeight; }
            set
            {
                SetLengthForHeightWidth(ref dialogHeight, value, UiSettingsConstants.Defaults.DialogHeight, "DialogHeight");
            }
        }


        private double infoPaneWidth = UiSettingsConstants.Defaults.InfoPaneWidth;
        public double InfoPaneWidth
        {
            get { return infoPaneWidth; }
            set { Set(ref infoPaneWidth, value); }
        }


        public ICommand BrowseStandardDialogCommand { get; }

        public ICommand UpAltCommand { get; }

        private void BrowseStandardDialog()
        {
            // The dialog is hidden before the browse provider runs; a chosen path goes to
            // OpenProject, which sets Result and closes the dialog, while a cancelled browse
            // closes the dialog without setting Result here.
            this.dialogService.Hide();

            if (this.browseProvider.Run(out var projectPath))
            {
                this.dialogCommands.OpenProject(projectPath);
            }
            else
            {
                this.dialogService.Close();
            }
        }

        private void UpAlt()
        {
            // Broadcasts on the default DevExpress messenger, so any receiver registered for
            // HotkeyMessage handles the hotkey.
            Messenger.Default.Send(new HotkeyMessage());
        }

        internal void SaveUISettings()
        {
            // The names passed match public properties of this view model, and LoadUISettings uses
            // the same list.
            this.uiSettingsManager.SaveDialogProperties(this, "OpenProjectDialog", "DialogWidth", "DialogHeight", "InfoPaneWidth", "IsInfoPaneVisible");
            this.NavigationPane.SaveUISettings();
        }


        internal void LoadUISettings(string focusedCategory = null)
        {
            this.uiSettingsManager.LoadDialogProperties(this, "OpenProjectDialog", "DialogWidth", "DialogHeight", "InfoPaneWidth", "IsInfoPaneVisible");
            // Runs after the dialog properties have loaded; selecting the category raises
            // CategoryChanged, and its handler sets IsInfoPaneVisible again, so the pane's
            // visibility ends up following the selected category.
            this.NavigationPane.LoadUISettings(focusedCategory);
        }
    }
}
