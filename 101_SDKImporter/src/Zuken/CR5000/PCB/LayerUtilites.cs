using System.Collections.Generic;

namespace SDKImporter.Zuken.CR5000.PCB
{
    /// <summary>
    /// Moves a layer map between the grid's rows and the options, where it is a Zuken layer to
    /// Melnotro layer dictionary.
    /// </summary>
    public static class LayerUtilites
    {
        /// <summary>
        /// Each row sets its Zuken layer's entry; entries of other layers stay.
        /// </summary>
        public static void ConvertLayerMappingDataSourceToOptions(LayerMappingDataSource dataSource, Dictionary<string, string> layerMap)
        {
            foreach (LayerMapping row in dataSource)
            {
                layerMap[row.ZukenLayer] = row.MelnotroLayer;
            }
        }

        /// <summary>
        /// Each row whose Zuken layer the map holds takes the map's Melnotro layer.
        /// </summary>
        public static void ConvertOptionsToLayerMappingDataSource(Dictionary<string, string> layerMap, LayerMappingDataSource dataSource)
        {
            foreach (LayerMapping row in dataSource)
            {
                if (layerMap.TryGetValue(row.ZukenLayer, out string melnotroLayer))
                {
                    row.MelnotroLayer = melnotroLayer;
                }
            }
        }
    }
}
