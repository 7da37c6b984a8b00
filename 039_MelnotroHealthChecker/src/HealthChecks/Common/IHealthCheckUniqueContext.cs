namespace Melnotro.HealthChecker.HealthChecks.Common
{
    /// <summary>
    /// State a check collects for one object, such as the points of its violations.
    /// </summary>
    public interface IHealthCheckUniqueContext
    {
    }
}
