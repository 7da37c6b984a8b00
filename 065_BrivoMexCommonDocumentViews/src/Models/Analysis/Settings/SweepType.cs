namespace BrivoMex.Common.DocumentViews.Models.Analysis.Settings
{
    /// <summary>
    /// How a parameter sweep steps: by a step size, by a number of points, by decades or through
    /// a list of values.
    /// </summary>
    public enum SweepType
    {
        LinearStep,
        LinearPoints,
        Decade,
        List
    }
}
