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

        public string Name { get; }

        public ParameterMappingCollection ParameterMappings { get; } = new ParameterMappingCollection();
    }
}
