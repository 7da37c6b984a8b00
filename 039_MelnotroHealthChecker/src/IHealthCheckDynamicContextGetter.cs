using Melnotro.HealthChecker.HealthChecks.Common;

namespace Melnotro.HealthChecker
{
    /// <summary>
    /// A interface for getting dynamic context. The context is data that depends on the current state of PCB.
    /// </summary>
    public interface IHealthCheckDynamicContextGetter
    {
        /// <summary>
        /// Gets the dynamic context based on the current PCB state.
        /// </summary>
        /// <param name="argHealthCheck">The argument health check.</param>
        /// <returns>Dynamic context.</returns>
        IHealthCheckCommonContext Get(IHealthCheck argHealthCheck);
    }
}
