namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// Tables of components, created in the workspace from their rows.
    /// </summary>
    public class ComponentSyncConfiguration : SynchronizationConfiguration
    {
        protected override DataSourceTable CreateTable(DataSource dataSource, string name) => new ComponentDataSourceTable(dataSource, name);
    }
}
