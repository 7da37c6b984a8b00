/*
 * Static entry points that build the wizard windows, attach their view models and show them
 * modally. The import wizard keeps the property positions from its last accepted run in static
 * state and returns the parsed lines, or null when cancelled. The symbol wizard overloads return
 * whether the dialog was accepted.
 */
using System.Collections.Generic;
using System.Windows;
using SchLibGenerationTool.Common.SchLib;
using SchLibGenerationTool.Import.ViewModel;
using SchLibGenerationTool.Import.WpfView;
using SchLibGenerationTool.ViewModel;
using PinImportWizardViewModel = SchLibGenerationTool.ViewModel.PinImportWizardViewModel;

namespace SchLibGenerationTool.WpfView
{
    public static class ViewLocator
    {
        /// <summary>
        /// Null until an import is accepted; it is kept for the lifetime of the process and passed
        /// to the next import wizard.
        /// </summary>
        static Dictionary<int, string> lastPropertyPositions;

        #region Import Design Data

        public static LineValuesCollection ShowDialogImportWizard()
        {
            // Clipboard text, when present, is handed to the view model; otherwise the view model
            // gets null.
            var viewModel = new PinImportWizardViewModel(Common.ClipboardProvider.ContainsText() ? Common.ClipboardProvider.GetText() : null);
            viewModel.SetPropertyPositions(lastPropertyPositions);

            var wizardWindow = new ImportWizardWindow
            {
                DataContext = viewModel
            };

            bool? success = wizardWindow.ShowDialog();
            if (success == true)
            {
                lastPropertyPositions = viewModel.GetPropertyPositions();
                return viewModel.Lines;
            }

            return null;
        }
        #endregion

        public static bool ShowSymbolWizard(bool isVaultManaged)
        {
            var symbolWizardWindow = new SymbolWizardWindow();
            var viewModel = new SymbolWizardViewModel(isVaultManaged);

            symbolWizardWindow.DataContext = viewModel;

            var dres = symbolWizardWindow.ShowDialog();

            // A null DialogResult counts as false.
            return dres == null ? false : dres.Value;
        }

        public static bool ShowSymbolWizard(string fileName, int? pinCount)
        {
            var symbolWizardWindow = new SymbolWizardWindow();
            var viewModel = new SymbolWizardViewModel(fileName, pinCount);

            symbolWizardWindow.DataContext = viewModel;

            var dres = symbolWizardWindow.ShowDialog();

            // For a named file, success also requires that the file exists after the dialog
            // closes.
            return dres.HasValue && dres.Value && System.IO.File.Exists(fileName);
        }
    }
}
