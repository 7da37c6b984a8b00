namespace Melnotro.HealthChecker
{
    /// <summary>
    /// The get can provide analytics name.
    /// </summary>
    public interface IAnalyticsNameGetter
    {
        /// <summary>
        /// Gets the analytics name.
        /// </summary>
        /// <returns></returns>
        string GetAnalyticsName();
    }
}
