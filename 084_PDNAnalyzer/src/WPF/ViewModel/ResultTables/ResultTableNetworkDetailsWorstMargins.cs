/*
 * Builds a one-network summary table that gives, for each kind of check, the single worst absolute
 * margin, its pass/fail state and the ID or net of the element that produced it. The constructor
 * takes the network's result from the simulator and repeats one pattern per check: drop elements
 * with no limit set, pick the one with the smallest margin, and add a row only when one was
 * picked. Load, source, VRM and series element rows read margins stored on the results. Conductor
 * and via rows compute their margins from simulator settings or via data. Rows keep a fixed order,
 * and any of them can be absent.
 */
using System.Collections.Generic;
using System.Linq;
using EDP;
using PDNA.Common;
using PDNA.DataModel;
using PDNAnalyzer.Common;
using PDNAnalyzer.Source_Code;
using PDNAnalyzer.Source_Code.Report;
using PDNA.DataModel.ResultDataModel;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    /// <summary>
    /// This class represents a result table class for a network details, worst margins.
    /// It shows loads, sources and devices criteria margins as well as vias and non-vias current density.
    /// </summary>
    public class ResultTableNetworkDetailsWorstMargins : ResultTable
    {
        /// <summary>
        /// Class constructor. Initialises the result table and creates its content.
        /// </summary>
        /// <param name="simulator">Reference to current simulator manager.</param>
        /// <param name="network">Reference to the network to show margins for.</param>
        /// <param name="tableId">Result table ID.</param>
        public ResultTableNetworkDetailsWorstMargins(SimulatorManager simulator, NetworkModel network, string tableId)
            : base(simulator, tableId)
        {
            // Four columns; every AddObjectsLine call below passes its four values in this same
            // order.
            Header = new Line("Margin Type", "Absolute", "Pass/Fail", "ID");
            
            NetworkResult networkRes = simulator.SimulateResult.GetNetworkResult(network);

            // Current loads and resistor loads are merged into one list of their common LoadResult
            // type, so a single worst load is chosen across both kinds.
            List<LoadResult> allLoadsResults = networkRes.GetAllResultsByTypes<CurrentLoadResult>().Cast<LoadResult>().ToList();
            allLoadsResults.AddRange(networkRes.GetAllResultsByTypes<ResistorLoadResult>().Cast<LoadResult>().ToList());

            // A load whose minimum and maximum voltage limits are both zero has no criterion and
            // is dropped before ranking, so it cannot be reported as worst; the null check below
            // covers the case where nothing is picked.
            var worstLoadResult = allLoadsResults
                .Where(x => x.GetMinVoltage() != 0 || x.GetMaxVoltage() != 0) //non-zero limits only
                .MinimumOrDefault(r => r.MarginVoltage);
            if (worstLoadResult != null)
            {
                var isLoadPass = worstLoadResult.IsPassCritieria();
                AddObjectsLine("Load Voltage (V)", StringUtils.DoubleToEngineerString(worstLoadResult.MarginVoltage, DefaultSignificantCount),
                    GetCommonPassFailItem(isLoadPass), new Item(worstLoadResult.ID));
            }

            // The same source list feeds two separate rankings, one on total current margin and
            // one on pin current margin, so the two rows can name different sources.
            var allSupliesResults = networkRes.GetAllResultsByTypes<SourceResult>();
            var worstSourceResult = allSupliesResults
                .Where(x => x.GetMaxCurrentCriteria() != 0)
                .MinimumOrDefault(r => r.CurrentMargin);
            if (worstSourceResult != null)
            {
                var isPassCurrentCriteria = worstSourceResult.IsPassMaxCurrentCriteria();
                AddObjectsLine("Voltage Source Current (A)", StringUtils.DoubleToEngineerString(worstSourceResult.CurrentMargin, DefaultSignificantCount), 
                    GetCommonPassFailItem(isPassCurrentCriteria), new Item(worstSourceResult.ID));
            }

            // This filter uses the pin current limit on its own, so a source with only a pin limit
            // appears here but not in the total current row above.
            var worstSourcePinResult = allSupliesResults
                .Where(x => x.GetMaxPinCurrentCriteria() != 0)
                .MinimumOrDefault(r => r.PinCurrentMargin);
            if (worstSourcePinResult != null)
            {
                var isPassPinCurrentCriteria = worstSourcePinResult.IsPassMaxPinCurrentCriteria();
                AddObjectsLine("Voltage Source Pin Current (A)", StringUtils.DoubleToEngineerString(worstSourcePinResult.PinCurrentMargin, DefaultSignificantCount),
                    GetCommonPassFailItem(isPassPinCurrentCriteria), new Item(worstSourcePinResult.ID));
            }

            // A power dissipation criterion of zero means no limit, and such a VRM is excluded
            // before ranking.
            var worstLinearResult = networkRes.GetAllResultsByTypes<LinearVRMSourceResult>()
                .Where(x => x.MaxPowerDissipationCriteria != 0)
                .MinimumOrDefault(r => r.PowerMargin);
            if (worstLinearResult != null)
            {
                var isPowerPass = worstLinearResult.IsPassPowerDissipationCriteria();
                AddObjectsLine("Linear VRM Power Dissipation (W)", StringUtils.DoubleToEngineerString(worstLinearResult.PowerMargin, DefaultSignificantCount),
                    GetCommonPassFailItem(isPowerPass), worstLinearResult.ID);
            }

            var worstSerElemResult = networkRes.GetAllResultsByTypes<SeriesElementResult>()
                .Where(x => x.GetMaxCurrentCriteria() != 0)
                .MinimumOrDefault(r => r.CurrentMargin);
            if (worstSerElemResult != null)
            {
                var isSerElemCurrentPass = worstSerElemResult.IsPassCritieria();
                AddObjectsLine(new Item("Series Element Current (A)"), StringUtils.DoubleToEngineerString(worstSerElemResult.CurrentMargin, DefaultSignificantCount),
                    GetCommonPassFailItem(isSerElemCurrentPass), worstSerElemResult.ID);
            }

            // Non-via conductors carry no stored margin, so the ranking key is the layer limit
            // from conductor settings minus the highest current density on that piece. For
            // example, limit 20 and peak 25 give -5, which ranks ahead of limit 20 and peak 5
            // (15). A zero limit maps to double.MaxValue, so unlimited pieces sort after every
            // limited one.
            var badJsonNonViaRes = simulator.SimulateResult.JsonResult.GetAllChildrenByNetwork(network, true, false).MinimumOrDefault(jrch =>
            {
                var maxCurrentDensity = jrch.IsInternalLayer(simulator)
                    ? simulator.Settings.Conductors.InternalLayersMaxCurrentDensity
                    : simulator.Settings.Conductors.SurfaceLayersMaxCurrentDensity;

                return maxCurrentDensity == 0 ? double.MaxValue : maxCurrentDensity - jrch.CurrentDensityBounds.Max;
            });

            // If every candidate has a zero limit, one of them can still be picked with key
            // MaxValue; the limit is looked up again for the chosen piece, and the 1e-12 test
            // keeps such a piece out of the table.
            if (badJsonNonViaRes != null)
            {
                var maxNonViaCurrentDensity = badJsonNonViaRes.IsInternalLayer(simulator)
                    ? simulator.Settings.Conductors.InternalLayersMaxCurrentDensity
                    : simulator.Settings.Conductors.SurfaceLayersMaxCurrentDensity;
                if (maxNonViaCurrentDensity > 1e-12)
                {
                    var nonViaMargin = maxNonViaCurrentDensity - badJsonNonViaRes.CurrentDensityBounds.Max;
                    var isNonViaPass = nonViaMargin >= 0;
                    // The margin is computed in system units and converted only for display, so
                    // the number matches the unit string in the label; pass/fail is decided on the
                    // unconverted margin.
                    AddObjectsLine(new Item("Non-Via Current Density (" + simulator.Settings.Visualisation.GetCurrentDensityUnitString() + ")"),
                        new Item(StringUtils.DoubleToEngineerString(simulator.Settings.Visualisation.ConvertCurrentDensityFromSystemToDisplay(nonViaMargin), DefaultSignificantCount)),
                        GetCommonPassFailItem(isNonViaPass), new Item(badJsonNonViaRes.Net));
                }
            }

            // Via current is checked against a limit looked up by drill size: the via size is
            // converted from board coordinates to mils and passed to the drill current settings. A
            // via whose drill size gives a zero limit is pushed to the end of the ranking.
            var worstDrillViaRes = simulator.SimulateResult.FindViaResultsForNetwork(network)
                .MinimumOrDefault(via =>
                {
                    double viaDrillMils = EDP.Utils.CoordToMils(via.ViaSize);

                    var maxAvailCurrent = simulator.Settings.Conductors.DrillMaxCurrentSettings.GetMaxAvailCurrentForDrill(viaDrillMils);

                    return maxAvailCurrent == 0 ? double.MaxValue : maxAvailCurrent - via.Current;
                });

            if (worstDrillViaRes != null)
            {
                // Limit and margin are computed again for the chosen via, because the ranking
                // lambda returns only the key.
                var viaDrillMils = EDP.Utils.CoordToMils(worstDrillViaRes.ViaSize);
                var maxAvailCurrent = simulator.Settings.Conductors.DrillMaxCurrentSettings.GetMaxAvailCurrentForDrill(viaDrillMils);
                var viaDrillMargin = maxAvailCurrent - worstDrillViaRes.Current;
                // Leaves out the row when the chosen via has no usable limit, which is the case
                // when every via ranked at MaxValue.
                if (maxAvailCurrent > 1e-12)
                {
                    var isDrillViaPass = viaDrillMargin >= 0;
                    AddObjectsLine(new Item("Via Current (A)"), new Item(StringUtils.DoubleToEngineerString(viaDrillMargin, DefaultSignificantCount)), 
                        GetCommonPassFailItem(isDrillViaPass), new Item(worstDrillViaRes.Net));
                }
            }

            // Ranking uses each via's own criterion, and the row below uses the same criterion.
            var worstViaRes = simulator.SimulateResult.FindViaResultsForNetwork(network)
                .MinimumOrDefault(via => via.MaxCurrentDensityCriteria == 0 ? double.MaxValue 
                    : (via.MaxCurrentDensityCriteria - via.MaxCurrentDensity));

            if (worstViaRes != null)
            {
                // Unlike the drill check above, this margin uses the via's own stored criterion
                // and peak density rather than a settings lookup.
                var maxViaCurrentDensity = worstViaRes.MaxCurrentDensityCriteria;
                // A row is only added when the chosen via has a density limit set; near zero
                // counts as unset.
                if (System.Math.Abs(maxViaCurrentDensity) > 1e-12)
                {
                    var viaMax = maxViaCurrentDensity;
                    var viaCurrent = worstViaRes.MaxCurrentDensity;
                    var viaMargin = viaMax - viaCurrent;
                    var isViaPass = viaMargin >= 0;
                    AddObjectsLine(new Item("Via Current Density (" + simulator.Settings.Visualisation.GetCurrentDensityUnitString() + ")"),
                        new Item(StringUtils.DoubleToEngineerString(simulator.Settings.Visualisation.ConvertCurrentDensityFromSystemToDisplay(viaMargin), DefaultSignificantCount)),
                        GetCommonPassFailItem(isViaPass), new Item(worstViaRes.Net));
                }
            }
        }
    }
}
