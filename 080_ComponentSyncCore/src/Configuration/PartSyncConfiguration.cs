namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// Tables of manufacturer parts, sent to the server's part synchronization service.
    /// </summary>
    public class PartSyncConfiguration : SynchronizationConfiguration
    {
        protected override DataSourceTable CreateTable(DataSource dataSource, string name) => new PartDataSourceTable(dataSource, name);
    }
}
