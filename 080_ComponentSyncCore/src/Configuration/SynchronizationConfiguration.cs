using System;

namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// What is synchronized: the data sources with their tables, and the server they go to.
    /// </summary>
    public abstract class SynchronizationConfiguration
    {
        protected SynchronizationConfiguration()
        {
            DataSources = new DataSourceCollection(this, CreateTable);
        }

        public DataSourceCollection DataSources { get; }

        public ServerInfo Destination { get; set; }

        public event EventHandler<DataSourceTableEventArgs> DataSourceTableAdded;

        public event EventHandler<DataSourceTableEventArgs> DataSourceTableRemoved;

        internal void OnDataSourceTableAdded(DataSourceTable table) => DataSourceTableAdded?.Invoke(this, new DataSourceTableEventArgs(table));

        internal void OnDataSourceTableRemoved(DataSourceTable table) => DataSourceTableRemoved?.Invoke(this, new DataSourceTableEventArgs(table));

        /// <summary>
        /// The kind of table this configuration holds.
        /// </summary>
        protected abstract DataSourceTable CreateTable(DataSource dataSource, string name);
    }
}
