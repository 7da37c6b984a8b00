using System;
using RT_PCB;

namespace SDKImporter.KiCad.PCB
{
    /// <summary>
    /// Host layers by their names, as the layer map is kept in the preferences.
    /// </summary>
    public static class LayerUtilites
    {
        /// <summary>
        /// The layer a name such as "eTopLayer" names, or null.
        /// </summary>
        public static global::PCB.V7_Layer StringToLayer(string name)
        {
            TV6_Layer layer;
            return !string.IsNullOrEmpty(name) && Enum.TryParse(name, out layer) ? new global::PCB.V7_Layer(layer) : null;
        }

        public static string LayerToString(global::PCB.V7_Layer layer)
        {
            return ((TV6_Layer)layer.ID).ToString();
        }
    }
}
