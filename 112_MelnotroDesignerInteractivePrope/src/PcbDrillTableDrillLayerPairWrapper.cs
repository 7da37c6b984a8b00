/*
 * An immutable option for a drill-table layer-pair choice. It is either a specific layer pair (the
 * Layers style with its index and a label from the caller) or a table style with index -1 and a
 * fixed label. Equality and hashing use only the style and the index, so items that differ only in
 * label are equal. ToString returns the label for display.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbDrillTableDrillLayerPairWrapper
    {
        public RT_PCB.TDrillTableStyle DrillTableStyle { get; }
        public int LayerPairIndex { get; }

        // The value that will be displayed to the user.
        public string DisplayValue { get; }

        #region Constructors

        public PcbDrillTableDrillLayerPairWrapper(int layerPairIndex, string displayValue)
        {
            DrillTableStyle = RT_PCB.TDrillTableStyle.eDrillTableStyle_Layers;
            LayerPairIndex = layerPairIndex;
            DisplayValue = displayValue;
        }

        public PcbDrillTableDrillLayerPairWrapper(RT_PCB.TDrillTableStyle drillTableStyle)
        {
            DrillTableStyle = drillTableStyle;
            // -1 marks "no specific pair", so a Layers item built this way never equals an indexed
            // pair.
            LayerPairIndex = -1;
            DisplayValue = DrillTableStyleDisplayValue(drillTableStyle);
        }

        #endregion Constructors

        #region Overrides

        public override bool Equals(object obj)
        {
            var value = obj as PcbDrillTableDrillLayerPairWrapper;
            return value != null &&
                   DrillTableStyle == value.DrillTableStyle &&
                   LayerPairIndex == value.LayerPairIndex;
        }

        public override int GetHashCode()
        {
            // Uses the same two fields as Equals, so equal items always hash alike.
            return LayerPairIndex * 478 ^ (int) DrillTableStyle;
        }

        public override string ToString()
        {
            return DisplayValue;
        }

        #endregion Overrides

        #region Private

        /// <summary>
        /// Any style not listed here gets an empty label.
        /// </summary>
        private static string DrillTableStyleDisplayValue(RT_PCB.TDrillTableStyle drillTableStyle)
        {
            switch (drillTableStyle)
            {
                case RT_PCB.TDrillTableStyle.eDrillTableStyle_LayersComposite:
                    return "All Layer Pairs (Composite table)";
                case RT_PCB.TDrillTableStyle.eDrillTableStyle_PerLayers:
                    return "All Layer Pairs (Separate tables)";
                case RT_PCB.TDrillTableStyle.eDrillTableStyle_Layers:
                    return "Selected Layer Pair";
                default:
                    return string.Empty;
            }
        }


        #endregion Private
    }
}
