/*
 * Builds a table of the vias in a network that exceed the drill current limit or the via current
 * density limit. Each via result for the network is checked against both limits from the conductor
 * settings. A row is added only when at least one check fails. The actual value and margin cells
 * are tagged pass or fail by their own check, so one row can show a passing check beside a failing
 * one.
 */
using EDP;
using PCB;
using PDNAnalyzer.Data;
using PDNAnalyzer.Source_Code;
using PDNA.Common;
using PDNA.DataModel;
using PDNAnalyzer.Calculations;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    public class ResultTableNetworkDetailsFailedViaSummary : ResultTable
    {
        public ResultTableNetworkDetailsFailedViaSummary(SimulatorManager simulator, NetworkModel network, string tableId)
            : base(simulator, tableId)
        {
            // Drill diameter is labelled in micrometres for metric boards and in mils otherwise.
            string units = simulator.GetBoardUnit() == RT_PCB.TUnit.eMetric ? SpecialKeySignatures[SpecialKeys.Micro] + "m" : "mil";

            Header = new Line("Net", "Location", "Drill Diameter (" + units + ")",
                                      "Max Current (A)", "Actual Current (A)", "Margin (%)",
                                      "Max Current Density (" + simulator.Settings.Visualisation.GetCurrentDensityUnitString() + ")", "Actual Current Density (" + simulator.Settings.Visualisation.GetCurrentDensityUnitString() + ")","Margin (%)");

            var csvViaResults = simulator.SimulateResult.CsvViasResult.GetResultItemsByNetwork(network);

            // skip all vias without thermal or current density problems
            foreach (var viaResult in csvViaResults)
            {
                double drillDiameter = Utils.CoordToMils(viaResult.HoleDiameter);
                // The maximum current is looked up in the drill settings by the hole diameter in
                // mils.
                double maxDrillCurrent = simulator.Settings.Conductors.DrillMaxCurrentSettings.GetMaxAvailCurrentForDrill(drillDiameter);

                // A limit of zero turns the check off and counts as a pass. Otherwise a via with a
                // 2 A limit carrying 2.5 A fails.
                bool isCurrentOK = maxDrillCurrent == 0 || maxDrillCurrent >= viaResult.Current;

                double maxViaCurrentDensity = Simulator.Settings.Conductors.ViaMaxCurrentDensity;
                // The density check uses the same rule: a zero limit always passes.
                bool isCurrentDesityOK = maxViaCurrentDensity == 0 || maxViaCurrentDensity >= viaResult.MaxCurrentDensity;
                
                // Vias that pass both checks are left out of the table.
                if (!isCurrentOK || !isCurrentDesityOK)
                AddObjectsLine(viaResult.Net,
                               new Item(CoordsStr(simulator, viaResult.LocationX, viaResult.LocationY)),
                               ((int)simulator.Settings.Visualisation.ConvertSizeFromMilsToDisplay(drillDiameter)).ToString(),
                               maxDrillCurrent.DoubleToEngineerString(DefaultSignificantCount),
                               new Item(viaResult.Current.DoubleToEngineerString(DefaultSignificantCount), GetCommonPassFailTags(isCurrentOK)),
                               new Item(PrepareMarginInPercent(maxDrillCurrent, viaResult.Current), GetCommonPassFailTags(isCurrentOK)),
                               simulator.Settings.Visualisation.ConvertCurrentDensityFromSystemToDisplay(maxViaCurrentDensity).DoubleToEngineerString(DefaultSignificantCount),
                               new Item(simulator.Settings.Visualisation.ConvertCurrentDensityFromSystemToDisplay(viaResult.MaxCurrentDensity).DoubleToEngineerString(DefaultSignificantCount), GetCommonPassFailTags(isCurrentDesityOK)),
                               new Item(PrepareMarginInPercent(maxViaCurrentDensity, viaResult.MaxCurrentDensity), GetCommonPassFailTags(isCurrentDesityOK)));
            }
        }
        
        /// <summary>
        /// Converts both coordinates from mils to the display unit, truncates them to integers and
        /// joins them with " : ".
        /// </summary>
        private string CoordsStr(SimulatorManager simulator, double x, double y)
        {
            return string.Concat(((int)simulator.Settings.Visualisation.ConvertSizeFromMilsToDisplay(x)).ToString(),
                                  " : ",
                                  ((int)simulator.Settings.Visualisation.ConvertSizeFromMilsToDisplay(y)).ToString());
        }
    }
}
