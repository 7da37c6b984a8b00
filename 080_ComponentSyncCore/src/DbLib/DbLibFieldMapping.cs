namespace ComponentSync.Core.DbLib
{
    /// <summary>
    ///     Represents a field to parameter mapping defined in DbLib file.
    /// </summary>
    public class DbLibFieldMapping
    {
        /// <summary>
        ///     Gets or sets the name of the field.
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        ///     Gets or sets the name of the parameter assigned to the field.
        /// </summary>
        public string ParameterName { get; set; }

        /// <summary>
        ///     Gets whether the mapping should be skipped.
        /// </summary>
        public bool IsSkipped => string.IsNullOrWhiteSpace(ParameterName);

        /// <summary>
        ///     Gets or sets whether the field is primary key.
        /// </summary>
        public bool IsPrimaryKey { get; set; }

        /// <summary>
        ///     Gets or sets whether the parameter is predefined. Predefined parameters are not stored in the table.
        /// </summary>
        public bool IsPredefined { get; set; }
    }
}
