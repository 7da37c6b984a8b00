using ComponentSync.Core.Configuration;
using ComponentSync.Server.Mapping;

namespace ComponentSync.Server.ViewModels
{
    /// <summary>
    /// The synchronization editor: the configuration's data sources, its destination, and the mapper of the tables
    /// added to it.
    /// </summary>
    public class MainViewModel
    {
        public MainViewModel(SynchronizationConfiguration configuration, ServiceLocator serviceLocator)
        {
            Configuration = configuration;
            Destination = new DestinationViewModel(configuration, serviceLocator.X2Interactor);
        }

        public SynchronizationConfiguration Configuration { get; }

        public DataSourceCollection DataSources => Configuration.DataSources;

        public DestinationViewModel Destination { get; }

        public IDataMapper DataMapper { get; } = new DataMapper();
    }
}
