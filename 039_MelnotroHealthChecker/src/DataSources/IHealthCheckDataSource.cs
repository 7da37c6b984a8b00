namespace Melnotro.HealthChecker.DataSources
{
    /// <summary>
    /// A interface that encapsulates logic for getting a specific set of data 
    ///
    /// It is a standard factory method.
    /// </summary>
    public interface IHealthCheckDataSource
    {
        /// <summary>
        /// Create and populate <see cref="HealthCheckData"/>.
        /// </summary>
        /// <returns>HealthCheckData.</returns>
        HealthCheckData GetData();
    }
}
