namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// What is synchronized: the data sources with their tables, and the server they go to.
    /// </summary>
    public abstract class SynchronizationConfiguration
    {
        protected SynchronizationConfiguration()
        {
            DataSources = new DataSourceCollection(CreateTable);
        }

        public DataSourceCollection DataSources { get; }

        public ServerInfo Destination { get; set; }

        /// <summary>
        /// The kind of table this configuration holds.
        /// </summary>
        protected abstract DataSourceTable CreateTable(DataSource dataSource, string name);
    }
}
