namespace BrivoMex.Common.DocumentViews.Models.Analysis.Settings
{
    /// <summary>
    /// How the Monte Carlo analysis spreads values within the tolerance.
    /// </summary>
    public enum MonteCarloDistributionType
    {
        Uniform,
        Gauss,
        Worst
    }
}
