namespace BrivoMex.Common.DocumentViews.Views.Converters
{
    /// <summary>
    /// The transient interval choice, in the order of its combo box: a fixed time or a number of
    /// periods (Transient.UsePeriods).
    /// </summary>
    public enum TransientIntervalType
    {
        Time,
        Period
    }
}
