/*
 * DXP server module for the Ansys EDB export. Its constructor hooks assembly resolution and merges
 * the options dialog styles. The single registered command builds export options from the saved
 * options file, overrides them with command parameters, and hands them to RunExportPCBToAnsysEDB.
 * In GUI mode that method lets the user pick a folder and edit options before running the
 * converter. The shared noGUIMode field decides both whether dialogs appear and whether errors are
 * thrown or shown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

using DXP;
using PCB;
using Melnotro.Ansys.Exporter.UI;
using Melnotro.Controls.Wpf.Themes;

namespace Melnotro.Ansys.Exporter
{
    /// <summary>
    /// Module container class; provides root functionality for this DXP-Module.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class PluginModule : ServerModule
    {
        /// <summary>
        /// Only the command handler sets this, so direct callers of RunExportPCBToAnsysEDB reuse
        /// the last value, which is initially false.
        /// </summary>
        private bool noGUIMode = false;
        /// <summary>
        /// Only suppresses the success message.
        /// </summary>
        private bool inTestMode;


        public PluginModule(IClient argClient)
            : base(argClient, "AnsysExporter")
        {
            // Lets dependent DLLs load from the plugin folder or its Ansys subfolder.
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;

            inTestMode = argClient.InTestMode();

            var optionsDialogViewTemplate = ThemeManager.GetAssemblyDictionary("/Ansys.Exporter;component/UI/Views/OptionsDialogTemplate.xaml");
            ThemeManager.MergedDictionary(optionsDialogViewTemplate);
        }

        /// <summary>
        /// Looks for name.dll next to the executing assembly first, then in its Ansys subfolder. It
        /// returns null so that normal resolution continues when neither exists.
        /// </summary>
        private Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            var name = new AssemblyName(args.Name);
            // Satellite resource assemblies are never searched for here.
            if (name.Name.EndsWith(".resources"))
                return null;

            var dllFolder = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            var dllName = Path.Combine(dllFolder, name.Name + ".dll");
            if (!File.Exists(dllName))
                dllName = Path.Combine(dllFolder, "Ansys", name.Name + ".dll");
            if (File.Exists(dllName))
                return Assembly.LoadFrom(dllName);

            return null;
        }

        protected override IServerDocument NewDocumentInstance(string argKind, string argFileName)
        {
            return null;
        }

        protected override void InitializeCommands()
        {
            // ExportPCBToAnsysEDB is the only command, and it is wrapped by the error handler
            // below.
            RegisterCommand("ExportPCBToAnsysEDB", RunExportPCBToAnsysEDBInternal);
        }


        private void RegisterCommand(string argCommandId, CommandProc commandProc)
        {
            // In no-GUI mode Error rethrows the full ex.ToString() text to the launcher; otherwise
            // it shows the text in a message box.
            CommandLauncher.RegisterCommand(argCommandId, (IServerDocumentView view, ref string parameters) =>
            {
                try
                {
                    commandProc(view, ref parameters);
                }
                catch (Exception ex)
                {
                    UI.MessageBox.Error(ex.ToString(), noGUIMode);
                }
            }, null);
        }

        /// <summary>
        /// Per-user application data path, used both to load and to save the options.
        /// </summary>
        private string GetOptionsFilePath() =>
            Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Melnotro.Ansys.Exporter", "options.xml");

        private void RunExportPCBToAnsysEDBInternal(IServerDocumentView argContext, ref string argParameters)
        {
            // Input data: PCB
            IPCB_ServerInterface pcbServer = GlobalVars.PCBServer;
            IPCB_Board pcbBoard = IPCB_ServerInterfaceHelper.GetCurrentPCBBoard(pcbServer);

            // Export options
            const string noGUIModeArgName = "NoGUIMode";
            string noGUIModeArgValue = null;
            // noGUIMode takes the method's boolean result, not the parameter's value string.
            this.noGUIMode = Utils.GetParamterValue(argParameters, noGUIModeArgName, ref noGUIModeArgValue);

            IAnsysExportOptions exportOptions = new AnsysExportOptions();
            // Loaded before the parameters are read so that any parameter given overrides the
            // saved value.
            exportOptions.LoadFromXML(GetOptionsFilePath());

            // Use OutputFileName argument (if specified) as output path
            const string outputFileNameArgName = "OutputFileName";
            string outputFileNameArgValue = null;
            // Without OutputFileName the board file's extension is swapped, so Board1.PcbDoc
            // becomes Board1.edb.
            if (!Utils.GetParamterValue(argParameters, outputFileNameArgName, ref outputFileNameArgValue))
                outputFileNameArgValue = Path.ChangeExtension(pcbBoard.GetState_FileName(), ".edb");
            exportOptions.SetOutputFileName(outputFileNameArgValue);

            // Apply prefixes from arguments; if the arguments are not specified,
            // values from the options file (or default values, if no file) are used
            const string resistorPrefixesArgName = "ResistorPrefixes";
            const string capacitorPrefixesArgName = "CapacitorPrefixes";
            const string inductorPrefixesArgName = "InductorPrefixes";
            const string integratedCircuitsPrefixesArgName = "IntegratedCircuitsPrefixes";
            const string inputOutputPrefixesArgName = "InputOutputPrefixes";
            // Shared across the five lookups; each setter runs only when its own parameter is
            // found.
            string prefixesArgValue = null;

            if (Utils.GetParamterValue(argParameters, resistorPrefixesArgName, ref prefixesArgValue))
                exportOptions.SetResistorPrefixes(prefixesArgValue);

            if (Utils.GetParamterValue(argParameters, capacitorPrefixesArgName, ref prefixesArgValue))
                exportOptions.SetCapacitorPrefixes(prefixesArgValue);

            if (Utils.GetParamterValue(argParameters, inductorPrefixesArgName, ref prefixesArgValue))
                exportOptions.SetInductorPrefixes(prefixesArgValue);

            if (Utils.GetParamterValue(argParameters, integratedCircuitsPrefixesArgName, ref prefixesArgValue))
                exportOptions.SetIntegratedCircuitsPrefixes(prefixesArgValue);

            if (Utils.GetParamterValue(argParameters, inputOutputPrefixesArgName, ref prefixesArgValue))
                exportOptions.SetInputOutputPrefixes(prefixesArgValue);

            // Apply units from arguments; if the arguments are not specified,
            // values from the options file (or default values, if no file) are used
            const string unitsArgName = "Units";
            string unitsArgValue = null;
            // "mm" in any case selects millimetres; any other value selects mils.
            if (Utils.GetParamterValue(argParameters, unitsArgName, ref unitsArgValue))
                exportOptions.SetLengthUnits(unitsArgValue?.ToLowerInvariant() == "mm" ? LengthUnit.Millimeters : LengthUnit.Mils);

            // Read merge net ties option from arguments; if not specified,
            // the value from the options file (or default value, if no file) is used
            const string mergeNetTiesArgName = "MergeNetTies";
            string mergeNetTiesArgValue = null;
            // Only "true", ignoring case, enables merging; any other value disables it.
            if (Utils.GetParamterValue(argParameters, mergeNetTiesArgName, ref mergeNetTiesArgValue))
                exportOptions.SetMergeNetTies(mergeNetTiesArgValue?.ToLowerInvariant() == "true");

            RunExportPCBToAnsysEDB(argContext, pcbServer, pcbBoard, exportOptions);
        }

        public void RunExportPCBToAnsysEDB(IServerDocumentView pcbDocView, IPCB_ServerInterface pcbServer,
            IPCB_Board pcbBoard, IAnsysExportOptions exportOptions)
        {
            try
            {

                // GUI flow: choose a folder, confirm the options, then save them. Cancelling
                // either dialog returns without exporting or saving.
                if (!this.noGUIMode)
                {
                    var outputFolderDialog = new FolderSelectDialog();
                    outputFolderDialog.InitialDirectory = Path.GetDirectoryName(exportOptions.GetOutputFileName());
                    if (outputFolderDialog.ShowDialog(Utils.MessageRouterGetStateMainWindowHandle()))
                    {
                        // Keeps the file name and replaces only the folder, so Board1.edb ends up
                        // in the chosen folder.
                        var outputFilePath = Path.GetFileName(exportOptions.GetOutputFileName());
                        var selectedFilePath = Path.Combine(outputFolderDialog.FileName, outputFilePath);

                        exportOptions.SetOutputFileName(selectedFilePath);

                        if (!OptionsDialog.Show(exportOptions))
                            return;

                        // delete the old file first, because otherwise there could be a lock on it
                        // and subsequent actions will fail
                        FileUtils.DeleteFolderIfExists(selectedFilePath);

                        // Options are saved only after both dialogs are confirmed.
                        exportOptions.SaveToXML(GetOptionsFilePath());
                    }
                    else
                    {
                        return;
                    }
                }

                IAnsysConverter ansysConverter = new AnsysConverter();
                ansysConverter.SavePCBToEDB(pcbDocView, pcbServer, pcbBoard, exportOptions);

                // Show success message unless in Test Mode
                if (!this.inTestMode && !this.noGUIMode)
                {
                    // Skipped in test mode and in no-GUI mode.
                    UI.MessageBox.Info("Successfully saved to " + exportOptions.GetOutputFileName());
                }
            }
            catch (Exception ex)
            {
                // In no-GUI mode this throws a new exception carrying only the message; in GUI
                // mode it shows a box and returns normally.
                Melnotro.Ansys.Exporter.UI.MessageBox.Error(ex.Message, this.noGUIMode);
            }
        }
    }
}
