using System.Collections.Generic;

namespace Melnotro.HealthChecker
{
    /// <summary>
    /// A interface for getting what data need to be fetched.
    /// </summary>
    public interface IHealthCheckScopeDescription
    {
        /// <summary>
        /// Gets a sets of checks with additional supporting data source that needs to be fetched for the context.
        /// </summary>
        /// <returns>Set of checks and needed data.</returns>
        ISet<DataSourceChecks> GetChecksWithDataSource();
    }
}
