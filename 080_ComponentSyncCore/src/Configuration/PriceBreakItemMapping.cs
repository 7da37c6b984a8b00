namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// The column that holds a part's price from this quantity on.
    /// </summary>
    public class PriceBreakItemMapping
    {
        public PriceBreakItemMapping(int quantity, string columnName)
        {
            Quantity = quantity;
            ColumnName = columnName;
        }

        public int Quantity { get; }

        public string ColumnName { get; set; }
    }
}
