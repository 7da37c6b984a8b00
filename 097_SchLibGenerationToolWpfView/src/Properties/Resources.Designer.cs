namespace SchLibGenerationTool.Properties
{
    /// <summary>
    /// The display names of the electrical types and layout styles, from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceManager;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new global::System.Resources.ResourceManager("SchLibGenerationTool.Properties.Resources", typeof(Resources).Assembly));

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string TPinElectrical_eElectricHiZ => ResourceManager.GetString("TPinElectrical_eElectricHiZ", Culture);

        internal static string TPinElectrical_eElectricInput => ResourceManager.GetString("TPinElectrical_eElectricInput", Culture);

        internal static string TPinElectrical_eElectricIO => ResourceManager.GetString("TPinElectrical_eElectricIO", Culture);

        internal static string TPinElectrical_eElectricOpenCollector => ResourceManager.GetString("TPinElectrical_eElectricOpenCollector", Culture);

        internal static string TPinElectrical_eElectricOpenEmitter => ResourceManager.GetString("TPinElectrical_eElectricOpenEmitter", Culture);

        internal static string TPinElectrical_eElectricOutput => ResourceManager.GetString("TPinElectrical_eElectricOutput", Culture);

        internal static string TPinElectrical_eElectricPassive => ResourceManager.GetString("TPinElectrical_eElectricPassive", Culture);

        internal static string TPinElectrical_eElectricPower => ResourceManager.GetString("TPinElectrical_eElectricPower", Culture);

        internal static string PinLayoutStyles_Connector => ResourceManager.GetString("PinLayoutStyles_Connector", Culture);

        internal static string PinLayoutStyles_ConnectorZigZag => ResourceManager.GetString("PinLayoutStyles_ConnectorZigZag", Culture);

        internal static string PinLayoutStyles_DualInLine => ResourceManager.GetString("PinLayoutStyles_DualInLine", Culture);

        internal static string PinLayoutStyles_Manual => ResourceManager.GetString("PinLayoutStyles_Manual", Culture);

        internal static string PinLayoutStyles_QuadSide => ResourceManager.GetString("PinLayoutStyles_QuadSide", Culture);

        internal static string PinLayoutStyles_SingleInLine => ResourceManager.GetString("PinLayoutStyles_SingleInLine", Culture);
    }
}
