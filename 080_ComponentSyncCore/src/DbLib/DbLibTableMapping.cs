namespace ComponentSync.Core.DbLib
{
    /// <summary>
    ///     Represents a table in DbLib file.
    /// </summary>
    public class DbLibTableMapping
    {
        /// <summary>
        ///     Gets or sets the table name.
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        ///     Gets or sets the schema name.
        /// </summary>
        public string SchemaName { get; set; }

        /// <summary>
        ///     Gets or sets the where clause.
        /// </summary>
        public string WhereClause { get; set; }

        /// <summary>
        ///     Gets or sets the field to parameter mappings.
        /// </summary>
        public DbLibFieldMapping[] FieldMappings { get; set; }
    }
}
