/*
 * Fixed English texts for the model dialog: the title, the names of model sources, parameter
 * groups and model kinds, the pin-mapping placeholders, and the status messages shown for a
 * model's file and description. Each property is static and returns a constant, so callers read it
 * without an instance, no culture lookup takes place, and changing a shown text means editing it
 * here.
 */
namespace SimModel.Properties
{
    /// <summary>
    /// The texts of the dialog.
    /// </summary>
    public static class Resources
    {
        public static string DialogTitle => "Sim Model";
        public static string SourceType_Local => "Local";
        public static string SourceType_Library => "Library";
        public static string SourceType_Server => "Server";
        public static string SourceType_Octopart => "Octopart";
        public static string ParameterGroup_All => "All";
        public static string ParameterGroup_Component => "Component";
        public static string ParameterGroup_Model => "Model";
        public static string Model_EmptySchPin => "";
        public static string Model_PinNotConnected => "Not connected";
        public static string Message_ModelNotSelected => "Model not selected";
        public static string Message_ModelLegacy => "Not required";
        public static string Message_ModelLocationNotFound => "Model location not found";
        public static string Message_ModelCached => "Cached";
        public static string Message_ModelSimulationGenericComponents => "Simulation Generic Components";
        public static string Message_ModelDescriptionNotFound => "Model description not found";
        public static string Message_ModelNotRequired => "Model file is not required";
        public static string Message_ModelNotFound => "Model file not found";
        public static string ModelType_SpiceModel => "Spice Model";
        public static string ModelType_SpiceSubcircuit => "Spice Subcircuit";
        public static string ModelType_ModelTemplate => "Template";
    }
}
