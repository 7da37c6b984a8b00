using System;

namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// A data source whose tables are read from a database through its connection string.
    /// </summary>
    public class DatabaseDataSource : DataSource
    {
        internal DatabaseDataSource(SynchronizationConfiguration configuration, string connectionString, string name, Func<DataSource, string, DataSourceTable> createTable)
            : base(configuration, connectionString, name, createTable)
        {
        }
    }
}
