/*
 * Keeps a configuration's data sources in insertion order and adds database sources to it. Each
 * new source receives the configuration and the table factory that were passed in when the
 * collection was made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ComponentSync.Core.Configuration
{
    public class DataSourceCollection : IEnumerable<DataSource>
    {
        private readonly List<DataSource> dataSources = new List<DataSource>();
        private readonly SynchronizationConfiguration configuration;
        private readonly Func<DataSource, string, DataSourceTable> createTable;

        internal DataSourceCollection(SynchronizationConfiguration configuration, Func<DataSource, string, DataSourceTable> createTable)
        {
            this.configuration = configuration;
            this.createTable = createTable;
        }

        /// <summary>
        /// Returns the first database source whose connection string matches ignoring case, or
        /// null; sources of other kinds are never matched.
        /// </summary>
        public DatabaseDataSource GetDatabaseDataSource(string connectionString) =>
            dataSources.OfType<DatabaseDataSource>().FirstOrDefault(d => string.Equals(d.ConnectionString, connectionString, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Without a name the data source is named after the database the connection string names.
        /// </summary>
        public DatabaseDataSource AddDatabaseDataSource(string connectionString, string name = null)
        {
            // Nothing checks for an existing source with this connection string, so adding the
            // same one twice gives two sources, and GetDatabaseDataSource returns the earlier one.
            var dataSource = new DatabaseDataSource(configuration, connectionString, name ?? NameOf(connectionString), createTable);
            dataSources.Add(dataSource);
            return dataSource;
        }

        /// <summary>
        /// For example, "Data Source=C:\Libs\Parts.mdb" gives "Parts.mdb". "Data
        /// Source=C:\Libs\Csv\" loses its trailing slash first and gives "Csv". A string with no
        /// Data Source key is returned whole as the name.
        /// </summary>
        private static string NameOf(string connectionString)
        {
            var builder = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = connectionString };
            return builder.TryGetValue("Data Source", out var source) ? System.IO.Path.GetFileName(source.ToString().TrimEnd('\\', '/')) : connectionString;
        }

        public IEnumerator<DataSource> GetEnumerator() => dataSources.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
