using System.Collections.Generic;
using System.ComponentModel;
using PDNAnalyzer.Common;
using System.Runtime.Serialization;

namespace PDNAnalyzer.Data.Settings
{
    /// <summary>
    /// How the board's copper conducts: the conductivity of each layer and the plating of vias.
    /// </summary>
    [DataContract]
    public class ConductorsSettings
    {
        [DataMember, Category("Conductivity")]
        public List<LayerConductivity> ConductivitySettings { get; set; } = new List<LayerConductivity>();

        /// <summary>
        /// The plating of the via walls, in mils.
        /// </summary>
        [DataMember, Category("Via")]
        public double ViaWallThickness { get; set; } = SimulationConstants.DefaultViaWallThickness;

        /// <summary>
        /// The current densities allowed in vias and in the copper of inner and outer layers, in A/m²; 0 is
        /// no limit.
        /// </summary>
        [DataMember, Category("Via")]
        public double ViaMaxCurrentDensity { get; set; }

        [DataMember, Category("Conductivity")]
        public double InternalLayersMaxCurrentDensity { get; set; }

        [DataMember, Category("Conductivity")]
        public double SurfaceLayersMaxCurrentDensity { get; set; }

        [DataMember, Category("Via")]
        public DrillMaxCurrentSettings DrillMaxCurrentSettings { get; set; } = new DrillMaxCurrentSettings();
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
