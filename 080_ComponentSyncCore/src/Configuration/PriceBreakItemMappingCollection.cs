using System.Collections.Generic;
using System.Linq;

namespace ComponentSync.Core.Configuration
{
    /// <summary>
    /// Price break mappings, one a quantity.
    /// </summary>
    public class PriceBreakItemMappingCollection
    {
        private readonly List<PriceBreakItemMapping> items = new List<PriceBreakItemMapping>();

        public IReadOnlyList<PriceBreakItemMapping> Items => items;

        public bool TryGetMapping(int quantity, out PriceBreakItemMapping mapping)
        {
            mapping = items.FirstOrDefault(m => m.Quantity == quantity);
            return mapping != null;
        }

        /// <summary>
        /// The mapping of this quantity takes the column; a quantity not mapped yet is added.
        /// </summary>
        public void SetMapping(int quantity, string columnName)
        {
            if (TryGetMapping(quantity, out var mapping))
            {
                mapping.ColumnName = columnName;
            }
            else
            {
                items.Add(new PriceBreakItemMapping(quantity, columnName));
            }
        }

        public void RemoveMapping(int quantity) => items.RemoveAll(m => m.Quantity == quantity);
    }
}
