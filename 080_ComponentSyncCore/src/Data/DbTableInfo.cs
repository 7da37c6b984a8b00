namespace ComponentSync.Core.Data
{
    /// <summary>
    /// A table or view of a database and its columns.
    /// </summary>
    public class DbTableInfo
    {
        public string Schema { get; set; }

        public string Name { get; set; }

        public string FullName => string.IsNullOrEmpty(Schema) ? Name : Schema + "." + Name;

        public string Description { get; set; }

        public string[] ColumnNames { get; set; }
    }
}
