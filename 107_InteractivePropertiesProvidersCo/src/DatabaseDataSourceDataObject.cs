/*
 * Pairs a MainViewModel with a DatabaseDataSource so the properties editor can handle the data
 * source as a data object; it adds no behavior beyond storing both and reporting the domain value
 * cast from -1.
 */
using JetBrains.Annotations;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using ComponentSync.Core.Configuration;
using ComponentSync.Server;
using ComponentSync.Server.ViewModels;

namespace InteractiveProperties.Providers.ComponentSync.DataModel
{
    public class DatabaseDataSourceDataObject : BaseDataObject
    {
        public DatabaseDataSourceDataObject([NotNull] MainViewModel mainViewModel, [NotNull] DatabaseDataSource databaseDataSource)
        {
            MainViewModel = mainViewModel;
            DatabaseDataSource = databaseDataSource;
        }

        public MainViewModel MainViewModel { get; }
        public DatabaseDataSource DatabaseDataSource { get; }

        public override DataObjectDomain GetDomain()
        {
            return (DataObjectDomain)(-1);
        }
    }
}
