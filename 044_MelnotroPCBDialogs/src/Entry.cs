/*
 * Exposes the PCB dialogs to COM callers, each public method opening one modal WPF dialog. Each
 * method builds a repository over the caller's settings object, wraps it in a view model, hands
 * that to a view, and returns true only when the dialog closes with a true result. Print preview,
 * print-out properties and Gerber dialogs also get a per-user registry path, built from the client
 * API's key root. The two print methods share one implementation and differ only in the flag
 * passed to the repository.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using RT_Outputs;
using RT_PCB;
using RT_GerberOutputs;
using Melnotro.Common.Dialogs;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Repositories;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Views;
using Melnotro.Common.Dialogs.FabricationDialog.Repositories;
using Melnotro.Common.Dialogs.FabricationDialog.Factories;
using Melnotro.PCB.Dialogs.FabricationDialog.ViewModels;
using Melnotro.PCB.Dialogs.BoardStackReportPropertiesDialog.Views;
using Melnotro.PCB.Dialogs.BoardStackReportPropertiesDialog.ViewModels;
using Melnotro.PCB.Dialogs.BoardStackReportPropertiesDialog.Repositories;
using Melnotro.PCB.Dialogs.HealthCheckIssuesDialog.ViewModels;
using Melnotro.PCB.Dialogs.HealthCheckIssuesDialog.Repositories;
using Melnotro.PCB.Dialogs.HealthCheckIssuesDialog.Views;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Factories;

namespace Melnotro.PCB.Dialogs
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach these members only through the implemented
    /// interface, not through a generated class interface.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class Entry : IPCB_DialogsManagerEntry
    {
        /// <summary>
        /// Slot {0} takes the root from the client API and slot {1} the dialog's own key name.
        /// </summary>
        private static string regDialogSettingKeyFormat = @"HKEY_CURRENT_USER\{0}\Preferences\AdvPcb\{1}";

        public bool ShowPrintPreviewDialog(IPrintSettings settings)
        {
            return ShowPrintPreviewDialogImpl(new PrintPreviewPCBDialogRepository(settings, false));
        }

        public bool ShowPrintOutPropertiesDialog(IPrintSettings settings)
        {
            return ShowPrintPreviewDialogImpl(new PrintPreviewPCBDialogRepository(settings, true));
        }

        /// <summary>
        /// The caller is left waiting until the modal dialog closes, then gets its result.
        /// </summary>
        private static bool ShowPrintPreviewDialogImpl(PrintPreviewPCBDialogRepository repository)
        {
            var viewModel = new PrintPreviewDialogViewModel(repository as IPrintSettingsRepository, new PCBPrintPreviewViewModelFactory());
            var regKey = ComposeDialogRegistryPathForKey(regDialogSettingKeyFormat, "PrintPreview");
            var view = new PrintPreviewDialogView(viewModel, regKey, 1040, 720);
            // Merges the PCB-specific resources into the shared view, so resources from this
            // assembly resolve inside it.
            view.Resources.MergedDictionaries.Add(new SharedResourceDictionary
            {
                Source = new Uri("pack://application:,,,/Melnotro.PCB.Dialogs;component/PrintPreviewDialog/Resources/Resources.xaml")
            });
            // ShowDialog returns a nullable bool, so a null result counts as false as well.
            var result = view.ShowDialog() == true;
            // Runs only after the modal loop ends: it drops the view model's messenger
            // subscription and detaches it from the view, so neither keeps the other attached
            // after closing.
            viewModel?.UnsubscribeMessenger();
            view.DataContext = null;
            return result;
        }

        /// <summary>
        /// Fills the pattern with the root and key. For example, with root R and key PrintPreview
        /// it returns HKEY_CURRENT_USER\R\Preferences\AdvPcb\PrintPreview.
        /// </summary>
        private static string ComposeDialogRegistryPathForKey(string pattern, string key)
        {
            var roamingPath = DXP.GlobalVars.Client.GetClientAPI().SpecialKey_SoftwareMelnotroAppDXP();
            // Without a root the result is an empty string rather than a path with an empty
            // segment.
            if (string.IsNullOrEmpty(roamingPath))
            {
                return string.Empty;
            }

            return string.Format(pattern, roamingPath, key);
        }

        /// <summary>
        /// The return value is marshalled to COM as a one-byte value instead of the default bool
        /// marshalling.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public bool ShowGerberPropertiesDialog([MarshalAs(UnmanagedType.Interface)] IGerberSettingsInfoBase argSettings)
        {
            var factory = new FabricationDialogViewModelFactory();
            // The cast throws InvalidCastException when the passed object does not implement the
            // derived settings interface.
            var repo = new GerberSettingsRepository((IGerberSettingsInfo)argSettings);
            var viewModel = new GerberDialogSettingsViewModel(repo.DialogSettings, repo, factory);
            // Appending the repository's Gerber version gives each version its own registry key,
            // so their saved dialog settings stay apart.
            var regKey = ComposeDialogRegistryPathForKey(regDialogSettingKeyFormat, $"GerberDialog{repo.GetGerberVersion()}");
            var view = new Melnotro.PCB.Dialogs.FabricationDialog.Views.FabricationDialogView(viewModel, regKey, 1040, 720);
            return view.ShowDialog() == true;
        }

        public bool ShowBoardStackReportPropertiesDialog(IBoardStackReportSettings argSettings)
        {
            var repository = new BoardStackReportPropertiesRepository(argSettings);
            var viewModel =
                new BoardStackReportPropertiesDialogViewModel(repository);

            // Unlike the print and Gerber dialogs, this view is given no registry path or size.
            var view = new BoardStackReportPropertiesDialogView(viewModel);
            return view.ShowDialog() == true;
        }

        public bool ShowHealthCheckIssuesDialog([MarshalAs(UnmanagedType.Interface)] IPCB_Board board,
            [MarshalAs(UnmanagedType.Interface)] IHealthCheckIssuesSettings settings)
        {
            var repository = new HealthCheckIssuesRepository(board, settings);
            var viewModel =
                new HealthCheckIssuesViewModel(repository);

            var view = new HealthCheckIssuesDialogView(viewModel);
            return view.ShowDialog() == true;
        }
    }
}
