/*
 * Builds a Layer/Conductivity table from the non-synthetic layers, in the order of
 * simulator.Layers. Each layer shows its configured conductivity or, when it has none, the base
 * copper value.
 */
using System.Linq;
using PDNA.Common;
using PDNA.DataModel;
using PDNAnalyzer.Common;
using PDNAnalyzer.Data.Settings;
using PDNAnalyzer.Source_Code;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    /// <summary>
    /// The board's copper layers, top to bottom, with the conductivity each is simulated with.
    /// </summary>
    public class ResultTableLayerStack : ResultTable
    {
        public ResultTableLayerStack(SimulatorManager simulator, string tableId) : base(simulator, tableId)
        {
            Header = new Line("Layer", "Conductivity (S/m)");
            foreach (LayerObject layer in simulator.Layers.Where(x => !x.IsSynthetic))
            {
                // Settings are matched by displayed name, and the first match wins; with no match,
                // the base copper conductivity constant is shown.
                LayerConductivity conductivity = simulator.Settings.Conductors.ConductivitySettings.FirstOrDefault(x => x.Layer == layer.DisplayedName);
                AddStringsLine(layer.DisplayedName,
                    StringUtils.DoubleToEngineerString(conductivity != null ? conductivity.Conductivity : SimulationConstants.BasePcbCopperConductivity, DefaultSignificantCount));
            }
        }
    }
}
