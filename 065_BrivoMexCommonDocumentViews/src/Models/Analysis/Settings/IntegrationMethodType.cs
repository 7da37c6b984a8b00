namespace BrivoMex.Common.DocumentViews.Models.Analysis.Settings
{
    /// <summary>
    /// The integration method of the transient analysis; the Gear methods with their order.
    /// </summary>
    public enum IntegrationMethodType
    {
        Trapezoidal,
        Gear2,
        Gear3,
        Gear4,
        Gear5,
        Gear6
    }
}
