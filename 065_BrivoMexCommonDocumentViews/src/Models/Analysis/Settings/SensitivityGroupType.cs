namespace BrivoMex.Common.DocumentViews.Models.Analysis.Settings
{
    /// <summary>
    /// The groups whose deviation the sensitivity analysis measures.
    /// </summary>
    public enum SensitivityGroupType
    {
        Resistor,
        Capacitor,
        Inductor,
        Transistor,
        DcSource,
        GlobalParameter
    }
}
