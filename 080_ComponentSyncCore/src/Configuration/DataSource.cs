using System;

namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// A database, spreadsheet or folder of CSV files, reached through its connection string.
    /// </summary>
    public class DataSource
    {
        internal DataSource(string connectionString, string name, Func<DataSource, string, DataSourceTable> createTable)
        {
            ConnectionString = connectionString;
            Name = name;
            Tables = new DataSourceTableCollection(name2 => createTable(this, name2));
        }

        public string Name { get; set; }

        public string ConnectionString { get; }

        public DataSourceTableCollection Tables { get; }
    }
}
