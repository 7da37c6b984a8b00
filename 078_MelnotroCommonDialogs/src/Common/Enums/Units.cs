namespace Melnotro.Common.Dialogs.Common.Enums
{
    /// <summary>
    /// Measurement system of the print settings.
    /// </summary>
    public enum Units
    {
        Metric,
        Imperial
    }
}
