namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// A table whose rows are manufacturer parts of one PLM instance on the server.
    /// </summary>
    public class PartDataSourceTable : DataSourceTable
    {
        public PartDataSourceTable(DataSource dataSource, string name)
            : base(dataSource, name)
        {
        }

        public string PlmInstanceId { get; set; }

        /// <summary>
        /// The columns that hold the part's price at each break quantity.
        /// </summary>
        public PriceBreakItemMappingCollection PriceBreaksMapping { get; } = new PriceBreakItemMappingCollection();
    }
}
