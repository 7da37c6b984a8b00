namespace ComponentSync.Core.Data
{
    /// <summary>
    /// Reads the rows of one data source table.
    /// </summary>
    public abstract class DataSourceTableDataLoader
    {
        protected DataSourceTableDataLoader(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; }

        public abstract DataSourceTableData LoadData(string[] columnNames = null, int? maxCount = null);
    }
}
