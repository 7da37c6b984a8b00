using Melnotro.HealthChecker.HealthChecks.Common;
using RT_PCB;

namespace Melnotro.HealthChecker.HealthChecks
{
    /// <summary>
    /// A interface for obtaining an instance of <see cref="IHealthCheckTypeTrait"/>.
    /// </summary>
    public interface IHealthCheckTraitProvider
    {
        /// <summary>
        /// Gets an instance of <see cref="IHealthCheckTypeTrait"/>.
        /// </summary>
        /// <param name="argHealthCheckId">The argument health check identifier.</param>
        /// <returns>Instance of <see cref="IHealthCheckTypeTrait"/>.</returns>
        IHealthCheckTypeTrait Get(THealthCheckId argHealthCheckId);
    }
}
