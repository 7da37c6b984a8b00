namespace BrivoMex.Common.DocumentViews.Models.Analysis.Settings
{
    /// <summary>
    /// The device groups that get a tolerance in a Monte Carlo analysis.
    /// </summary>
    public enum ToleranceParameterType
    {
        Resistor,
        Capacitor,
        Inductor,
        Transistor,
        DcSource,
        DigitalTp
    }
}
