using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PDNAnalyzer.Data.Settings
{
    /// <summary>
    /// How the board's copper conducts: the conductivity of each layer and the plating of vias.
    /// </summary>
    [DataContract]
    public class ConductorsSettings
    {
        [DataMember]
        public List<LayerConductivity> ConductivitySettings { get; set; } = new List<LayerConductivity>();

        [DataMember]
        public double ViaWallThickness { get; set; }
    }

    [DataContract]
    public class LayerConductivity
    {
        [DataMember]
        public string Layer { get; set; }

        [DataMember]
        public double Conductivity { get; set; }
    }
}
