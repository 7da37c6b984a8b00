using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks.Common
{
    /// <summary>
    /// The interface for all health checks performed on the PCB primitives.
    /// </summary>
    public interface IHealthCheck
    {
        /// <summary>Returns the health check identifier.</summary>
        /// <returns>THealthCheckId - Health check identifier </returns>
        THealthCheckId HealthCheckId();

        /// <summary>
        /// Performs the specified health check argObject with the context.
        ///
        /// The check should not have any currently processed object assocaited.
        /// </summary>
        /// <param name="argObject">The argument object - agent object (can be IAgileObject, an array of IAgileObject or a interface pointer.).</param>
        /// <param name="argContext">The health check argument context. <see cref="IHealthCheckCommonContext"/></param>
        /// <returns>Results of the check (issues found).</returns>
        IPCB_HealthCheckRecord Check(IAgileObject argObject, IHealthCheckCommonContext argContext);
    }
}
