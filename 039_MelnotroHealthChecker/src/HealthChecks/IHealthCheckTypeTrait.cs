using Melnotro.HealthChecker.HealthChecks.Common;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
    /// <summary>
    /// A class representing a informatiom about HealthCheck type.
    /// </summary>
    public interface IHealthCheckTypeTrait : IPCB_HealthCheckTypeTrait
    {
        /// <summary>
        /// Creates this instance. All checks created by factory should work only with 
        /// data that is passed in Check and context.
        /// No data can be associated with the check (static check only).
        /// </summary>
        /// <returns>IHealthCheck.</returns>
        IHealthCheck Create();

        /// <summary>
        /// Determines whether this instance is debug mode only.
        /// </summary>
        /// <returns>bool.</returns>
        bool IsDebugModeOnly();
    }
}
