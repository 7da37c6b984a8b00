using System.Collections.Generic;
using System.Linq;

namespace SDKImporter.Zuken.CR5000.PCB
{
    /// <summary>
    /// The rows of a layer map grid.
    /// </summary>
    public class LayerMappingDataSource : List<LayerMapping>
    {
        /// <summary>
        /// Drops each row that maps the same Zuken layer to the same Melnotro layer as a row of
        /// the given ones, so that only the changed rows are left.
        /// </summary>
        public void SubRange(IEnumerable<LayerMapping> mappings)
        {
            RemoveAll(row => mappings.Any(other => other.ZukenLayer == row.ZukenLayer && other.MelnotroLayer == row.MelnotroLayer));
        }

        public LayerMappingDataSource Copy()
        {
            var copy = new LayerMappingDataSource();
            copy.AddRange(this.Select(row => new LayerMapping { ZukenLayer = row.ZukenLayer, MelnotroLayer = row.MelnotroLayer, ZukenLayerSortKey = row.ZukenLayerSortKey }));
            return copy;
        }
    }
}
