using System.Runtime.InteropServices;

using PCB;

namespace Melnotro.Ansys.Exporter
{
    /// <summary>
    /// This attribute is REQUIRED to make the class visible from 
    /// the DelphiScript code.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class OutputJobSettings
    {
        // Parameter name constants for constructing the
        // output job parameter data-string for serialization and deserialization.
        private const string MeasurementSystemParameterName = "MeasurementSystem";
        private const string FloatingPointPrecisionParameterName = "FloatingPointPrecision";

        public OutputJobSettings()
        {
            // Initialise the configuration with default settings
            Configuration = Configuration.Defaults;
        }

        public Configuration Configuration { get; set; }

        public void ResetToDefaults()
        {
            // Reset the configuration to the default settings
            Configuration = Configuration.Defaults;
        }

        /// <summary>
        /// DXP.CParameterList is shared, so it is cleared first. The resulting string holds only
        /// the Record entry.
        /// </summary>
        public void ExportToParameters(out string parameters)
        {
            // Format up the parameter data-string
            DXP.CParameterList.ClearAllParameters();
            DXP.CParameterList.SetStateAddParameter("Record", "AnsysExporter");
            parameters = DXP.CParameterList.GetState();
        }

        /// <summary>
        /// Clearing first keeps stale entries out of the shared list. Configuration starts from a
        /// new instance and is not read from the string.
        /// </summary>
        public void ImportFromParameters(string parameters)
        {
            // Parse the parameter data-string
            DXP.CParameterList.ClearAllParameters();
            DXP.CParameterList.SetState(parameters);
            Configuration = new Configuration();
        }
    }


    /// <summary>
    /// This attribute is REQUIRED to make the class visible from 
    /// the DelphiScript code.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class OutputJobConfigurationDialog
    {
        public bool Show(OutputJobSettings settings)
        {
            // This is where the custom configuration dialog would
            // normally be displayed and the settings changed by the user
            // would be returned. In this example simply return "False"
            // to emulate a user clicking the Cancel button.

            return false;
        }
    }


    /// <summary>
    /// This attribute is REQUIRED to make the class visible from 
    /// the DelphiScript code.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class OutputJobFactory
    {
        /// <summary>
        /// Set by Initialize. GenerateOutput dereferences it, so Initialize must run before any
        /// host generates output.
        /// </summary>
        public static PluginModule Module { get; private set; }
        /// <summary>
        /// Holds the most recently created settings.
        /// </summary>
        public static OutputJobSettings Settings { get; private set; }

        public OutputJobSettings CreateSettings()
        {
            Settings = new OutputJobSettings();

            return Settings;
        }

        public void Initialize(DXP.IClient client)
        {
            Module = new PluginModule(client);
        }

        public OutputJobHost CreateHost()
        {
            return new OutputJobHost();
        }

        public OutputJobConfigurationDialog CreateConfigurationDialog()
        {
            return new OutputJobConfigurationDialog();
        }
    }


    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class OutputJobHost
    {
        private IPCB_Board board;
        private string boardDocumentPath;
        private string exportFolderPath;
        private string explicitTargetFileName;

        public void Initialize(IPCB_Board boardParam, string exportFolderPathParam,
                               string boardDocumentPathParam)
        {
            board = boardParam;
            exportFolderPath = exportFolderPathParam;
            boardDocumentPath = boardDocumentPathParam;
            explicitTargetFileName = "";

            // An empty folder, or one starting with a directory separator, falls back to the
            // board's folder. Example: "\Out" becomes the board's folder.
            if ((string.IsNullOrEmpty(exportFolderPath)) ||
                 (exportFolderPath[0] == System.IO.Path.DirectorySeparatorChar))
            {
                exportFolderPath = System.IO.Path.GetDirectoryName(boardDocumentPath);
            }
        }

        public int GetOutputFilesCount()
        {
            return 1;
        }

        /// <summary>
        /// index is ignored because there is one output. A blank or whitespace explicit name falls
        /// back to the board name. Either way ".edb" is appended.
        /// </summary>
        public string GetOutputFileName(int index)
        {
            if (string.IsNullOrWhiteSpace(explicitTargetFileName))
            {
                return System.IO.Path.Combine(exportFolderPath,
                   System.IO.Path.GetFileNameWithoutExtension(boardDocumentPath) + ".edb");
            }
            else
            {
                return System.IO.Path.Combine(exportFolderPath, explicitTargetFileName + ".edb");
            }
        }

        /// <summary>
        /// Uses default options, not the options file. Dialogs follow the module's noGUIMode, which
        /// only RunExportPCBToAnsysEDBInternal assigns. The view is the client's current one.
        /// </summary>
        public void GenerateOutput()
        {
            IPCB_ServerInterface pcbServer = GlobalVars.PCBServer;
            DXP.IServerDocumentView pcbDocView = (DXP.IServerDocumentView)DXP.IClientHelper.GetCurrentView(DXP.GlobalVars.Client);

            IAnsysExportOptions exportOptions = new AnsysExportOptions();
            exportOptions.SetOutputFileName(GetOutputFileName(0));

            OutputJobFactory.Module.RunExportPCBToAnsysEDB(pcbDocView, pcbServer, board, exportOptions);
        }

        public void SetExplicitTargetFileName(string explicitFileName)
        {
            explicitTargetFileName = explicitFileName;
        }
    }
}
