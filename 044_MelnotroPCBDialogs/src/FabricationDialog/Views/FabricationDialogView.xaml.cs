/*
 * Shows a Gerber settings view model in a modal window and remembers the window's size and
 * placement under a settings key. The constructor stores the view model and size defaults, makes
 * the view model the DataContext, and forwards tree selection changes into the currently selected
 * mode. Once the window handle exists, it applies settings stored under the key, or falls back to
 * the default size centred on the mouse's screen. Settings are saved again on every close. Apply
 * and Cancel set DialogResult, which decides what ShowDialog returns to the caller.
 */
using System.ComponentModel;
using System.Windows;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.FabricationDialog.Models;
using Melnotro.PCB.Dialogs.FabricationDialog.ViewModels;

namespace Melnotro.PCB.Dialogs.FabricationDialog.Views
{
    /// <summary>
    /// Interaction logic for FabricationDialogView.xaml
    /// </summary>
    public partial class FabricationDialogView : Melnotro.Controls.Wpf.Window
    {
        /// <summary>
        /// Kept so tree selection can be pushed into whichever mode the view model currently has
        /// selected.
        /// </summary>
        private readonly GerberDialogSettingsViewModel viewModel;
        private readonly string settingsKey;
        /// <summary>
        /// Either default may be null, and then that dimension is left as the XAML defines it.
        /// </summary>
        private readonly double? defaultWidth;
        private readonly double? defaultHeight;

        public FabricationDialogView(
            GerberDialogSettingsViewModel viewModel,
            string settingsKey,
            double? defaultWidth,
            double? defaultHeight)
        {
            this.viewModel = viewModel;
            this.settingsKey = settingsKey;
            this.defaultWidth = defaultWidth;
            this.defaultHeight = defaultHeight;

            // The DataContext is assigned before InitializeComponent so the XAML bindings see the
            // view model as soon as they are created.
            this.DataContext = viewModel;
            this.InitializeComponent();
            this.treeView.SelectedItemChanged += TreeView_SelectedItemChanged;
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Selection is forwarded only when the selected mode matches this constructed type;
            // for any other mode the tree selection is not passed on.
            if (this.viewModel.SelectedMode is GerberSettingsViewModelBase<GerberSettingsBase> t)
            {
                t.SelectedTreeItem = this.treeView.SelectedItem;
            }
        }

        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it and makes
            // ShowDialog return this value.
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Placement is applied here rather than in the constructor because the window's native
        /// source exists only from this point on.
        /// </summary>
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);
            ApplySettings();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Saving runs before the Closing event is raised, so settings are stored even if a
            // Closing handler cancels the close.
            this.SaveSettings();
            base.OnClosing(e);
        }

        private void ApplySettings()
        {
            var appliedRegistrySettings = false;
            if (!string.IsNullOrEmpty(settingsKey))
            {
                // The defaults are passed height first, then width.
                appliedRegistrySettings = this.TryApplyRegistrySettingsToTheWindow(this.settingsKey, this.defaultHeight, this.defaultWidth);
            }

            // Reached when there is no key or no stored settings could be applied.
            if (!appliedRegistrySettings)
            {
                this.ApplyDefaultWindowSettings();
            }
        }

        private void ApplyDefaultWindowSettings()
        {
            if (this.defaultHeight.HasValue) { this.Height = this.defaultHeight.Value; }
            if (this.defaultWidth.HasValue) { this.Width = this.defaultWidth.Value; }

            this.CenterWindowOnMouseScreen();
        }

        private void SaveSettings()
        {
            try
            {
                // InvalidOperationException is swallowed so that a failed save never stops the
                // window from closing.
                this.SaveWindowSettings(settingsKey);
            }
            catch (System.InvalidOperationException)
            {
            }
        }
    }
}
