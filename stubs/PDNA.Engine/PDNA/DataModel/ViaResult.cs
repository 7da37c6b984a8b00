// Stand-in for the analyzer engine's PDNA.DataModel.ViaResult: the DC solve's result for one via, located in mils
// from the board origin.
namespace PDNA.DataModel
{
    public class ViaResult
    {
        public string Net { get; set; }

        public double LocationX { get; set; }

        public double LocationY { get; set; }

        public string StartLayer { get; set; }

        public string EndLayer { get; set; }

        public double StartLayerVoltage { get; set; }

        public double EndLayerVoltage { get; set; }

        public double Current { get; set; }

        /// <summary>In A/m², the current over the plated wall's cross-section.</summary>
        public double MaxCurrentDensity { get; set; }

        /// <summary>0 is no limit.</summary>
        public double MaxCurrentDensityCriteria { get; set; }

        /// <summary>The hole size in board coordinates.</summary>
        public int ViaSize { get; set; }
    }
}
