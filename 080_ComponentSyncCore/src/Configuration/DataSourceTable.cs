using ComponentSync.Core.Data;

namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// A table of a data source and how its columns map to parameters.
    /// </summary>
    public abstract class DataSourceTable
    {
        protected DataSourceTable(DataSource dataSource, string name)
        {
            DataSource = dataSource;
            Name = name;
        }

        public DataSource DataSource { get; }

        /// <summary>
        /// The database schema the table stands in; null where the database has none.
        /// </summary>
        public string Schema { get; internal set; }

        public string Name { get; }

        /// <summary>
        /// The schema and the table name, as the database's schema lists the table.
        /// </summary>
        public string FullName => string.IsNullOrEmpty(Schema) ? Name : Schema + "." + Name;

        public ParameterMappingCollection ParameterMappings { get; } = new ParameterMappingCollection();

        public DataSourceTableDataLoader GetDataLoader() => new DbDataSourceTableDataLoader(DataSource.ConnectionString, Name);
    }
}
