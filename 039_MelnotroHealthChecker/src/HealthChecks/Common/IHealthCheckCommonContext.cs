namespace Melnotro.HealthChecker.HealthChecks.Common
{
    /// <summary>
    /// State a check shares across all the objects of one run, made once per run from the board.
    /// </summary>
    public interface IHealthCheckCommonContext
    {
    }
}
