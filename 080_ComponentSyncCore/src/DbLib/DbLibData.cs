namespace ComponentSync.Core.DbLib
{
    /// <summary>
    ///     Represents data in DbLIb file.
    /// </summary>
    public class DbLibData
    {
        /// <summary>
        ///     Gets or sets connection string to the database that follows OleDb convention
        ///     (non-OleDb can be specified in <see cref="ComponentSync.Core.Configuration.DataSource.ConnectionString" />).
        /// </summary>
        public string DatabaseConnectionString { get; set; }

        /// <summary>
        ///     Gets or sets the table to field mappings (in terms of Melnotro table and field).
        /// </summary>
        public DbLibTableMapping[] TableMappings { get; set; }
    }
}
