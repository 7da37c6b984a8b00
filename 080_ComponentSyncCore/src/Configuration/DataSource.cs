/*
 * Holds a data source's owning configuration, connection string, changeable name and table
 * collection. Only this assembly can construct one, through its concrete subclasses.
 */
using System;

namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// A database, spreadsheet or folder of CSV files, reached through its connection string.
    /// </summary>
    public abstract class DataSource
    {
        internal DataSource(SynchronizationConfiguration configuration, string connectionString, string name, Func<DataSource, string, DataSourceTable> createTable)
        {
            Configuration = configuration;
            ConnectionString = connectionString;
            Name = name;
            // The table factory is bound to this source here, so the collection creates tables by
            // name alone and each table is made for its owning source.
            Tables = new DataSourceTableCollection(this, name2 => createTable(this, name2));
        }

        public SynchronizationConfiguration Configuration { get; }

        public string Name { get; set; }

        public string ConnectionString { get; }

        public DataSourceTableCollection Tables { get; }
    }
}
