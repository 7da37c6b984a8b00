/*
 * Collects the numbers and text the simulation flow shares: copper material constants, view
 * configuration names, user-facing error and status messages, format strings for pass and fail
 * results, and the names of the files a solver run leaves in its result folder. All members are
 * static readonly, so their values are fixed once the class initializes.
 */
namespace PDNAnalyzer.Common
{
    internal class SimulationConstants
    {
        public SimulationConstants() { }

        public static readonly double BaseTemp = 25; // 25 degree Celcius.
        public static readonly double BaseAlpha = 0.4; // Temperature coefficient.
        /// <summary>
        /// The board-copper value is about 80% of pure copper: 4.7e7 / 5.88e7 is roughly 0.80. Both
        /// are stated at the BaseTemp reference of 25 C.
        /// </summary>
        public static readonly double BasePureCopperConductivity = 5.88e7; // S/m, 25 C
        public static readonly double BasePcbCopperConductivity = 4.7E7d;// S/m, 25 C
        public static readonly double DefaultViaWallThickness = 0.7;

        public static readonly string ErrorDialogTitle = "PDN Analzyer";
        /// <summary>
        /// Display-configuration names for the standard and analyzer views in 2D and 3D.
        /// </summary>
        public static readonly string ViewStandard2dConfigName = "Melnotro Standard 2D";
        public static readonly string ViewStandard3dConfigName = "Melnotro 3D Blue";
        public static readonly string View2dConfigName = "Melnotro 2D PDN Analyzer";
        public static readonly string View3dConfigName = "Melnotro 3D PDN Analyzer";
        public static readonly string TechSet = "Melnotro_SELVENO_Extension";
        public static readonly string InvalidADNumberErrorMessage = "The minimum version number of Melnotro Designer to run PDN Analyzer is 16.0.8";
        public static readonly string LicenseNotActivatedMessage = "License is not activated";
        /// <summary>
        /// Texts for cases where the analyzer cannot start: document outside a project, no board
        /// open, unsupported document kind.
        /// </summary>
        public static readonly string FreeProjectErrorMessage = "Error: Document must be part of a project.";
        public static readonly string NoPCBFileOpenedErrorMessage = "Error: There is no PCB document opened in current project.";
        public static readonly string NotSupportedDocKindErrorMessage = "Error: PDN Analyzer can not run with this document.";


        /// <summary>
        /// Readiness and missing-item texts for the setup, one per missing source, load, power net
        /// or ground net.
        /// </summary>
        public static readonly string SimulateReadyMessage = "Ready to simulate";
        public static readonly string SimulateNoSinkMessage = "No current sink load";
        public static readonly string SimulateSourceMissingMessage = "Source missing";
        public static readonly string SimulateLoadMissingMessage = "Loads missing";
        public static readonly string SimulatePowerMissingMessage = "Power net missing";
        public static readonly string SimulateLoadPowerMissingMessage = "Loads power net missing";
        public static readonly string SimulateGroundMissingMessage = "Ground net missing";

        public static readonly string PowerComponentMissingMessage = "Power component missing";
        public static readonly string PowerPinsMissingMessage = "Power component pin(s) missing";
        public static readonly string GroundComponentMissingMessage = "Ground component missing";
        public static readonly string GroundPinsMissingMessage = "Ground component pin(s) missing";
        public static readonly string PowerReadySimulateMessage = "Power: ready to simulate";
        public static readonly string SourcesReadySimulateMessage = "Sources: ready to simulate";
        public static readonly string LoadsReadySimulateMessage = "Loads: ready to simulate";
        public static readonly string GroundReadySimulateMessage = "Ground: ready to simulate";
        public static readonly string LoadZeroAmpErrorMessage = "Current sink has zero amperage";
        public static readonly string TooManyNetsWarningMessage = "Many nets between source and loads, proceed with simulation?";

        /// <summary>
        /// Format strings take the source or load name as {0}, the allowed or minimum limit as {1}
        /// and the measured value as {2}: formatting LoadResultErrorMessage with U1, 1.2 and 1.1
        /// yields Load &lt;U1&gt; with Minimum: 1.2, Actual: 1.1. string.Format throws
        /// FormatException if fewer than three arguments are given.
        /// </summary>
        public static readonly string SourceCurrentResultErrorMessage = "Error: Source <{0}> exceeded max allowed PWR supply DC current magnitude. Allowed: {1}, Actual: {2}";
        public static readonly string SourcePwrPinResultErrorMessage = "Error: Source <{0}> exceeded max allowed PWR pin current magnitude. Allowed: {1}, Actual: {2}";
        public static readonly string SourceGndPinResultErrorMessage = "Error: Source <{0}> exceeded max allowed GND pin current magnitude. Allowed: {1}, Actual: {2}";
        public static readonly string LoadResultErrorMessage = "Error: Load <{0}> did not meet minimum required DC Voltage magnitude. Minimum: {1}, Actual: {2}";

        /// <summary>
        /// These two take only the layer name as {0}.
        /// </summary>
        public static readonly string LayerThicknessisZeroErrorMessage = "Invalid layer stackup: the thickness of layer '{0}' is zero";
        public static readonly string LayerDielectricConstantLessThanOneErrorMessage = "Invalid layer stackup: the dielectric constant of layer '{0}' is less than 1";

        /// <summary>
        /// Mesh result file name, reused by NoMeshResultFile below.
        /// </summary>
        public static readonly string MeshFileName = "fields.json";
        // Name of Csv files that are generated after finish a simulation.
        public static readonly string CsvPinsResultFile = "pins.csv";   // List of all component in the design.
        public static readonly string CsvViasResultFile = "vias.csv";   // List of all vias in the design.
        public static readonly string CsvVPinsResultFile = "vpins.csv";  // List of all virtual pins. Virtual pin is a group of pin that belongs to a net.
        public static readonly string CsvVpin2PinResultFile = "vpin2pin.csv";// List of all component's pins that grouped into a virtual pin. One virtual pin can group many component's pins.
        public static readonly string CsvVComp2IdFile = "vcomp2id.csv";  // List of all virtual component. Component that generated from source/load from the design.

        public static readonly string RunSuccessfulMessage = "Simulation completed successfully";
        public static readonly string RunCompleteWithErrorMessage = "Simulation completed. Found violations";
        public static readonly string RunFailedMessage = "Simulation failed, see details in the message panel";
        public static readonly string RunCancelledMessage = "Simulation cancelled";

        /// <summary>
        /// Progress texts for the run steps: ODB++ generation, settings file, solver.
        /// </summary>
        public static readonly string GenerateODBMessage = "Generating ODB++ files...";
        public static readonly string GenerateSettingsMessage = "Generating simulate settings file...";
        public static readonly string RunSolverMessage = "Running PIDC solver...";

        public static readonly string NoResultFolder = "Can't find the result folder";
        /// <summary>
        /// Built from the file-name fields above during static initialization, which runs in
        /// textual order, so those fields must stay declared earlier or these messages lose the
        /// file name.
        /// </summary>
        public static readonly string NoPinsResultFile = CsvPinsResultFile + " doesn't exist";
        public static readonly string NoViassResultFile = CsvViasResultFile + " doesn't exist";
        public static readonly string NoMeshResultFile = MeshFileName + " doesn't exist";
        public static readonly string LoadAndAnalyzeResult = "Load and analyze result for ";

        /// <summary>
        /// Verdict texts for results, followed by validation texts for numeric inputs that must be
        /// positive.
        /// </summary>
        public static readonly string FoundViolationMessage = "Found violations";
        public static readonly string NoViolationMessage = "No violations";
        public static readonly string ZeroValueError = "Zero value is not allowed";
        public static readonly string NegativeValueError = "Negative value is not allowed";
    }
}
