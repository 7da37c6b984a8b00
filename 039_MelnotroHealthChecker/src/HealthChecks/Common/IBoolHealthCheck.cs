namespace Melnotro.HealthChecker.HealthChecks.Common
{
    /// <summary>
    /// A check whose answer is yes or no for the whole board: it stops after its first record and
    /// is reported to analytics as a flag.
    /// </summary>
    public interface IBoolHealthCheck
    {
    }
}
