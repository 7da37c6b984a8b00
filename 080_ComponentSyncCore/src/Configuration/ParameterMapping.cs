namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// The column a parameter takes its value from.
    /// </summary>
    public class ParameterMapping
    {
        public string ParameterName { get; set; }

        public string ColumnName { get; set; }

        public string Type { get; set; }

        public bool IsIncluded { get; set; }

        public bool IsRevisionParameter { get; set; }
    }
}
