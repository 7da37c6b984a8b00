/*
 * Code-behind for the print preview window. It binds to the view model, restores its size and
 * position from saved settings or defaults, and closes the dialog when the view model reports
 * print or export. A result of true saves the window settings under settingsKey, and any other
 * ending calls RestoreSettings on the view model.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Annotations;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;
using Melnotro.Controls.Wpf;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Views
{
    [UsedImplicitly]
    public partial class PrintPreviewDialogView
    {
        private readonly PrintPreviewDialogViewModel model;
        private readonly string settingsKey;
        private readonly double? defaultWidth;
        private readonly double? defaultHeight;

        public PrintPreviewDialogView(PrintPreviewDialogViewModel model, string settingsKey, double? defaultWidth, double? defaultHeight)
        {
            this.model = model ?? throw new ArgumentNullException(nameof(model));
            this.settingsKey = settingsKey;
            this.defaultWidth = defaultWidth;
            this.defaultHeight = defaultHeight;
            // DataContext is set before InitializeComponent so markup bindings find the view model
            // as soon as they are created.
            DataContext = model;
            InitializeComponent();
            model.PrintExecuted += OnPrintExecuted;
            model.ExportParamsExecuted += OnExportParamsExecuted;
            Closing += OnDialogClosing;
        }

        private void OnDialogClosing(object sender, CancelEventArgs e)
        {
            // Each event handler here detaches itself first, so it runs at most once for this
            // window instance.
            Closing -= OnDialogClosing;

            // Exceptions from RestoreSettings are swallowed so a failed restore does not break the
            // closing of the window.
            try
            {
                //if there is no positive dialog result then we must restore settings
                if (!DialogResult.HasValue || !DialogResult.Value)
                    model.RestoreSettings();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void OnExportParamsExecuted(object sender, EventArgs e)
        {
            model.ExportParamsExecuted -= OnExportParamsExecuted;
                
            SaveAndExit(true);
        }

        private void OnPrintExecuted(object sender, bool dialogResult)
        {
            model.PrintExecuted -= OnPrintExecuted;

            SaveAndExit(dialogResult);
        }

        private void SaveAndExit(bool result)
        {
            try
            {
                if (result)
                    this.SaveWindowSettings(settingsKey);
                else
                    model?.RestoreSettings();
            }
            catch (InvalidOperationException)
            {
            }
            // Setting DialogResult closes the modal window; when result is false, the closing
            // handler then also calls RestoreSettings.
            DialogResult = result;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            ApplySettings();
            // Runs once the window handle exists: size and position are applied first, then the
            // preview is built.
            model.InitializePreview();
        }

        private void ApplySettings()
        {
            var applied = false;

            if (!string.IsNullOrEmpty(settingsKey))
                applied = this.TryApplyRegistrySettingsToTheWindow(settingsKey, defaultHeight, defaultWidth);

            if (!applied)
                ApplyDefaultWindowSettings();
        }

        private void ApplyDefaultWindowSettings()
        {
            if (defaultHeight.HasValue)
                Height = defaultHeight.Value;
            if (defaultWidth.HasValue)
                Width = defaultWidth.Value;

            this.CenterWindowOnMouseScreen();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                DialogResult = false;
            }
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
