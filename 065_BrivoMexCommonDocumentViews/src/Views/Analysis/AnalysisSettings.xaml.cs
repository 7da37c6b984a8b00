/*
 * Hosts the analysis settings dialog, whose content binds to the supplied view model. When the
 * native window is created, the dialog restores its size from a per-user registry location built
 * from the product key, or falls back to default height and width and centers on the mouse's
 * screen. It then may switch the window to software rendering. The dialog tracks tab changes so
 * that global parameter values are recalculated on entering the Global Parameters tab, and the
 * parametric sweep list is refreshed once on leaving it for another known tab.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.Dialogs;
using BrivoMex.Common.DocumentViews.Properties;
using BrivoMex.Common.DocumentViews.ViewModels.Analysis;

using DevExpress.Xpf.Grid;

namespace BrivoMex.Common.DocumentViews.Views.Analysis
{
    public partial class AnalysisSettings : Melnotro.Controls.Wpf.Window
    {
        /// <summary>
        /// Supplies the title, the registry settings key and the default height and width that
        /// ApplySettings uses.
        /// </summary>
        private readonly DialogModelBase model;

        private readonly AnalysisAdvancedSettingsViewModel viewModel;

        /// <summary>
        /// Set on entering the Global Parameters tab and cleared when the sweep list is refreshed,
        /// so a refresh happens only after that tab was visited.
        /// </summary>
        private bool needToUpdateParametricSweepList;

        /// <summary>
        /// These indices are compared with TabControl.SelectedIndex, so they depend on the order in
        /// which the tabs are declared.
        /// </summary>
        private const int GeneralTabIndex = 0;

        private const int GlobalParametersTabIndex = 1;

        private const int SensitivityTabIndex = 2;

        /// <summary>
        /// The {0} placeholder receives the product key path returned by the client API.
        /// </summary>
        private static string regDialogSettingKeyFormat =
            @"HKEY_CURRENT_USER\{0}\Preferences\SimulationDashboard\Analysis";

        public AnalysisSettings(AnalysisAdvancedSettingsViewModel viewModel)
        {
            // An empty path means ApplySettings skips the registry and uses the defaults.
            var registryPath = ComposeDialogRegistryPathForKey(regDialogSettingKeyFormat);

            this.model = new SimpleDialogModel(
                Properties.Resources.AnalysisStep_Settings,
                registryPath,
                627,
                505);

            this.needToUpdateParametricSweepList = false;
            this.InitializeComponent();
            this.DataContext = viewModel;
            this.viewModel = viewModel;
        }

        private string ComposeDialogRegistryPathForKey(string pattern)
        {
            var fullPathToProductKey = DXP.GlobalVars.Client.GetClientAPI().SpecialKey_SoftwareMelnotroAppDXP();

            if (string.IsNullOrEmpty(fullPathToProductKey))
            {
                return string.Empty;
            }

            return string.Format(pattern, fullPathToProductKey);
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Checks that the entered value can be converted to the runtime type of the cell's current
        /// value. For example, when the cell holds an int, text that Int32Converter cannot parse
        /// throws, and the exception message becomes a critical cell error. A cell whose current
        /// value is null is not checked.
        /// </summary>
        private void OnValidateValue(object sender, GridCellValidationEventArgs e)
        {
            if (e.CellValue != null)
            {
                try
                {
                    System.ComponentModel.TypeDescriptor.GetConverter(e.CellValue.GetType()).ConvertFrom(e.Value);
                }
                catch (Exception ex)
                {
                    e.SetError(ex.Message, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                    e.IsValid = false;
                }
            }
        }

        /// <summary>
        /// Sizing and render mode are applied here because the window's HwndSource exists only from
        /// this point. Without it, PresentationSource.FromVisual would find no source.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            this.ApplySettings();
            this.SetRenderOptions(this);
        }

        protected virtual void SetRenderOptions(UIElement element)
        {
            var key = "System.UI.SoftwareRender";
            var options = DXP.GlobalVars.Client.GetInternalOptions();

            // Software rendering is forced only when the internal option both exists and reads
            // true.
            if (options.OptionExists(key) && options.ReadBoolean(key) && element != null)
            {
                var hwndSource = PresentationSource.FromVisual(element) as System.Windows.Interop.HwndSource;
                if (hwndSource != null)
                {
                    var target = hwndSource.CompositionTarget;
                    if (target != null)
                    {
                        target.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
                    }
                }
            }
        }

        private void ApplySettings()
        {
            bool isRegistrySettingsApplied = false;
            if (!string.IsNullOrEmpty(this.model.SettingsKey))
            {
                // A false result, for a missing or unusable stored setting, falls through to the
                // defaults below.
                isRegistrySettingsApplied = this.TryApplyRegistrySettingsToTheWindow(this.model.SettingsKey, this.model.DefaultHeight, this.model.DefaultWidth);
            }

            if (!isRegistrySettingsApplied)
            {
                this.ApplyDefaultWindowSettings();
            }
        }

        private void ApplyDefaultWindowSettings()
        {
            if (this.model.DefaultHeight.HasValue)
            {
                this.Height = this.model.DefaultHeight.Value;
            }

            if (this.model.DefaultWidth.HasValue)
            {
                this.Width = this.model.DefaultWidth.Value;
            }

            // The window is centered only on the default path, so a restored window keeps its
            // saved placement.
            this.CenterWindowOnMouseScreen();
        }

        private void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is Melnotro.Controls.Wpf.TabControl tabControl)
            {
                if (tabControl.SelectedIndex == GlobalParametersTabIndex)
                {
                    this.needToUpdateParametricSweepList = true;
                    viewModel?.CalculateGlobalParameterValues();
                }
                else if (tabControl.SelectedIndex == GeneralTabIndex || tabControl.SelectedIndex == SensitivityTabIndex)
                {
                    // Leaving for any other index neither refreshes the list nor clears the flag.
                    if (this.needToUpdateParametricSweepList)
                    {
                        this.needToUpdateParametricSweepList = false;
                        viewModel?.UpdateParametricSweepList();
                    }
                }
            }
        }

        /// <summary>
        /// Every edited global parameter cell triggers a full recalculation of the values.
        /// </summary>
        private void OnGlobalParameterChanged(object sender, CellValueChangedEventArgs e)
        {
            viewModel?.CalculateGlobalParameterValues();
        }
    }
}
