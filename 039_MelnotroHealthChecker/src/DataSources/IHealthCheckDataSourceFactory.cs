using RT_PCB;

namespace Melnotro.HealthChecker.DataSources
{
    /// <summary>
    /// A interface that encapsulates logic for getting a specific set of DataSources.
    ///
    /// It is a standard factory.
    /// </summary>
    public interface IHealthCheckDataSourceFactory
    {
        /// <summary>
        /// Gets the data source for loading a set of primitives.
        /// Primitive will be populated as FullyLoaded if possible.
        /// </summary>
        /// <param name="argPrimTypes">The primitive types.</param>
        /// <returns>Data source <see cref="IHealthCheckDataSource"/>.</returns>
        IHealthCheckDataSource GetPrimitiveDataSource(TObjectSet argPrimTypes);

        /// <summary>
        /// Gets the data source for loading a set of LSMs (not filtered by NetInclass filter).
        /// All LSMs will be populated as FullyLoaded depending on the passed filters.
        /// </summary>
        /// <returns>Data source <see cref="IHealthCheckDataSource"/>.</returns>
        IHealthCheckDataSource GetLSMDataSource();

        /// <summary>
        /// Gets the data source for loading the TPinPair data. 
        /// Primitive within the TPinPair will be populated as FullyLoaded if possible.
        /// </summary>
        /// <returns>Data source <see cref="IHealthCheckDataSource"/>.</returns>
        IHealthCheckDataSource GetPinPairDataSource();

        /// <summary>
        /// Gets the data source for loading the IPCB_PrimitiveConnection data. 
        /// Primitive within IPCB_PrimitiveConnection will be populated as FullyLoaded if possible.
        /// </summary>
        /// <returns>Data source <see cref="IHealthCheckDataSource"/>.</returns>
        IHealthCheckDataSource GetFromTosDataSource();

        /// <summary>
        /// Gets the data source for loading the board data.
        /// </summary>
        /// <returns>Data source <see cref="IHealthCheckDataSource"/>.</returns>
        IHealthCheckDataSource GetBoardDataSource();
    }
}
