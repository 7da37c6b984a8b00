using System.Runtime.Serialization;

namespace PDNAnalyzer.Data.Settings
{
    /// <summary>
    /// How results are shown: whether they lie over the board view, which mesh is loaded, and the display
    /// units (current densities in A/mm², sizes in the board's unit).
    /// </summary>
    [DataContract]
    public class VisualisationSettings
    {
        public enum OverlayMode
        {
            Disabled,
            Enabled
        }

        public enum LoadMeshType
        {
            Voltage,
            CurrentDensity
        }

        [DataMember]
        public OverlayMode CurrentOverlayMode { get; set; } = OverlayMode.Enabled;

        [DataMember]
        public LoadMeshType LoadMeshKind { get; set; }

        /// <summary>
        /// The simulator whose board gives the display unit.
        /// </summary>
        [IgnoreDataMember]
        public SimulatorManager Simulator { get; set; }

        public string GetCurrentDensityUnitString()
        {
            return "A/mm²";
        }

        /// <summary>
        /// From A/m² to A/mm².
        /// </summary>
        public double ConvertCurrentDensityFromSystemToDisplay(double currentDensity)
        {
            return currentDensity * 1e-6;
        }

        /// <summary>
        /// Mils on an imperial board, micrometres on a metric one.
        /// </summary>
        public double ConvertSizeFromMilsToDisplay(double mils)
        {
            return Simulator != null && Simulator.GetBoardUnit() == RT_PCB.TUnit.eMetric ? mils * 25.4 : mils;
        }

        /// <summary>
        /// Back to the results shown over the board.
        /// </summary>
        public void ResetView()
        {
            CurrentOverlayMode = OverlayMode.Enabled;
        }

        /// <summary>
        /// The board's own 2D view, with no results over it.
        /// </summary>
        public void SetDefault2DViewConfig()
        {
            CurrentOverlayMode = OverlayMode.Disabled;
        }
    }
}
