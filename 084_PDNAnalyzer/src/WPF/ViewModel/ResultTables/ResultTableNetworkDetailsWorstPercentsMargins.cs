/*
 * Builds the percentage form of the network worst-margin table: for each check it finds the
 * element whose margin relative to its own limit is smallest, and adds one row with that relative
 * margin, pass/fail and the element's ID or net. Because ranking is relative, the element in a row
 * can differ from the one chosen by absolute margin for the same check. Load, source, VRM and
 * series element rows read percent margins stored on the results. Conductor and via rows divide a
 * computed margin by its limit and pass the fraction to PrepareMarginInPercent. A row is left out
 * when no element qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using EDP;
using PDNA.Common;
using PDNA.DataModel;
using PDNAnalyzer.Common;
using PDNAnalyzer.Source_Code;
using PDNA.DataModel.ResultDataModel;
using PDNAnalyzer.Source_Code.Report;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    /// <summary>
    /// This class represents a result table class for a network details, worst margins in percents.
    /// It shows loads, sources and devices criteria margins as well as vias and non-vias current density.
    /// </summary>
    public class ResultTableNetworkDetailsWorstPercentsMargins : ResultTable
    {
        /// <summary>
        /// Class constructor. Initialises the result table and creates its content.
        /// </summary>
        /// <param name="simulator">Reference to current simulator manager.</param>
        /// <param name="network">Reference to the network to show margins percents for.</param>
        /// <param name="tableId">Result table ID.</param>
        public ResultTableNetworkDetailsWorstPercentsMargins(SimulatorManager simulator, NetworkModel network, string tableId)
            : base(simulator, tableId)
        {
            // Four columns, matching the four values each AddObjectsLine call below passes.
            Header = new Line("Margin Type (%)", "Percent", "Pass/Fail", "ID");

            NetworkResult networkRes = simulator.SimulateResult.GetNetworkResult(network);

            // Current loads and resistor loads are merged into one LoadResult list, so one worst
            // load is chosen across both kinds.
            List<LoadResult> allLoadsResults = networkRes.GetAllResultsByTypes<CurrentLoadResult>().Cast<LoadResult>().ToList();
            allLoadsResults.AddRange(networkRes.GetAllResultsByTypes<ResistorLoadResult>().Cast<LoadResult>().ToList());

            // Loads with both voltage limits at zero have no criterion and are excluded; the rest
            // are ranked by their stored percent margin.
            var worstLoadResult = allLoadsResults                
                .Where(x => x.GetMinVoltage() != 0 || x.GetMaxVoltage() != 0) //non-zero limits only
                .MinimumOrDefault(r => r.MarginVolatageInPercent);
            if (worstLoadResult != null)
            {
                var isLoadPass = worstLoadResult.IsPassCritieria();
                // Pass/fail comes from the load's own criteria check, not from the sign of the
                // percent value.
                AddObjectsLine("Load Voltage", PrepareMarginInPercent(worstLoadResult.MarginVolatageInPercent), GetCommonPassFailItem(isLoadPass), new Item(worstLoadResult.ID));
            }

            var allSupliesResults = networkRes.GetAllResultsByTypes<SourceResult>();
            // Total current and pin current are ranked separately over the same source list, so
            // each row may name a different source.
            var worstSourceResult = allSupliesResults
                .Where(x => x.GetMaxCurrentCriteria() != 0)
                .MinimumOrDefault(r => r.CurrentMarginInPercent);
            if (worstSourceResult != null)
            {
                var isPassCurrentCriteria = worstSourceResult.IsPassMaxCurrentCriteria();
                AddObjectsLine("Voltage Source Current", PrepareMarginInPercent(worstSourceResult.CurrentMarginInPercent),
                    GetCommonPassFailItem(isPassCurrentCriteria), new Item(worstSourceResult.ID));
            }

            // Filtered on the pin current limit alone, so a source with only a pin limit still
            // gets ranked here.
            var worstSourcePinResult = allSupliesResults
                .Where(x => x.GetMaxPinCurrentCriteria() != 0)
                .MinimumOrDefault(r => r.PinCurrentMarginInPercent);
            if (worstSourcePinResult != null)
            {
                var isPassPinCriteria = worstSourcePinResult.IsPassMaxPinCurrentCriteria();
                AddObjectsLine("Voltage Source Pin Current", PrepareMarginInPercent(worstSourcePinResult.PinCurrentMarginInPercent),
                    GetCommonPassFailItem(isPassPinCriteria), new Item(worstSourcePinResult.ID));
            }

            // A zero power dissipation criterion means no limit, and such a VRM is excluded.
            var worstLinearResult = networkRes.GetAllResultsByTypes<LinearVRMSourceResult>()
                .Where(x => x.MaxPowerDissipationCriteria != 0)
                .MinimumOrDefault(r => r.PowerMarginInPercent);
            if (worstLinearResult != null)
            {
                var isPowerPass = worstLinearResult.IsPassPowerDissipationCriteria();
                AddObjectsLine("Linear VRM Power Dissipation", PrepareMarginInPercent(worstLinearResult.PowerMarginInPercent),
                    GetCommonPassFailItem(isPowerPass), worstLinearResult.ID);
            }

            // Series elements with no current limit are excluded before ranking by percent margin.
            var worstSerElemResult = networkRes.GetAllResultsByTypes<SeriesElementResult>()
                .Where(x => x.GetMaxCurrentCriteria() != 0)
                .MinimumOrDefault(r => r.CurrentMarginInPercent);
            if (worstSerElemResult != null)
            {
                var isSerElemCurrentPass = worstSerElemResult.IsPassCritieria();
                AddObjectsLine(new Item("Series Element Current"), PrepareMarginInPercent(worstSerElemResult.CurrentMarginInPercent),
                    GetCommonPassFailItem(isSerElemCurrentPass), worstSerElemResult.ID);
            }

            // The ranking key is (limit - peak) / limit. For example, limit 20 and peak 25 give
            // -0.25, and limit 50 and peak 55 give -0.1, so the first ranks worse although both
            // exceed by 5. A zero limit returns double.MaxValue before the division is reached, so
            // unlimited pieces sort last.
            var badJsonNonViaRes = simulator.SimulateResult.JsonResult.GetAllChildrenByNetwork(network, true, false).MinimumOrDefault(jrch =>
            {
                var maxCurrentDensity = jrch.IsInternalLayer(simulator)
                    ? simulator.Settings.Conductors.InternalLayersMaxCurrentDensity
                    : simulator.Settings.Conductors.SurfaceLayersMaxCurrentDensity;

                return maxCurrentDensity == 0 ? double.MaxValue : (maxCurrentDensity - jrch.CurrentDensityBounds.Max) / maxCurrentDensity;
            });

            if (badJsonNonViaRes != null)
            {
                // The limit is looked up again for the chosen piece because the ranking lambda
                // returns only the key.
                var maxNonViaCurrentDensity = badJsonNonViaRes.IsInternalLayer(simulator) 
                    ? simulator.Settings.Conductors.InternalLayersMaxCurrentDensity
                    : simulator.Settings.Conductors.SurfaceLayersMaxCurrentDensity;
                // If every candidate had a zero limit, the piece picked with key MaxValue fails
                // this test and no row is added.
                if (maxNonViaCurrentDensity > 1e-12)
                {
                    var nonViaMargin = maxNonViaCurrentDensity - badJsonNonViaRes.CurrentDensityBounds.Max;
                    var isNonViaPass = nonViaMargin >= 0;
                    // A fraction of the limit, for example -5 / 20 = -0.25, handed to
                    // PrepareMarginInPercent for formatting; pass/fail was already set from the
                    // sign of the absolute margin.
                    var nonViaMarginPercents = nonViaMargin / maxNonViaCurrentDensity;
                    AddObjectsLine(new Item("Non-Via Current Density"), new Item(PrepareMarginInPercent(nonViaMarginPercents)),
                        GetCommonPassFailItem(isNonViaPass), new Item(badJsonNonViaRes.Net));
                }
            }

            // Via current is ranked relative to the limit looked up from the drill size in mils,
            // (limit - current) / limit; a zero limit returns MaxValue and avoids dividing by
            // zero.
            var worstDrillViaRes = simulator.SimulateResult.FindViaResultsForNetwork(network)
                .MinimumOrDefault(via =>
                {
                    var viaDrillMils = EDP.Utils.CoordToMils(via.ViaSize);

                    var maxAvailCurrent = simulator.Settings.Conductors.DrillMaxCurrentSettings.GetMaxAvailCurrentForDrill(viaDrillMils);

                    return maxAvailCurrent == 0 ? double.MaxValue : (maxAvailCurrent - via.Current) / maxAvailCurrent;
                });

            if (worstDrillViaRes != null)
            {
                var viaDrillMils = EDP.Utils.CoordToMils(worstDrillViaRes.ViaSize);
                // Limit and absolute margin are computed again for the chosen via, since only the
                // relative key was kept during ranking.
                var maxAvailCurrent = simulator.Settings.Conductors.DrillMaxCurrentSettings.GetMaxAvailCurrentForDrill(viaDrillMils);
                double viaDrillMargin = maxAvailCurrent - worstDrillViaRes.Current;
                // Skips the row when the chosen via's drill size has no usable limit.
                if (maxAvailCurrent > 1e-12)
                {
                    var isDrillViaPass = viaDrillMargin >= 0;
                    var viaDrillMarginInPercents = viaDrillMargin / maxAvailCurrent;
                    AddObjectsLine(new Item("Via Current"), new Item(PrepareMarginInPercent(viaDrillMarginInPercents)),
                        GetCommonPassFailItem(isDrillViaPass), new Item(worstDrillViaRes.Net));
                }
            }

            // Vias are ranked by their own density criterion, and the row below measures against
            // the same criterion, so the row matches the ranking.
            var worstViaRes = simulator.SimulateResult.FindViaResultsForNetwork(network)
                .MinimumOrDefault(via =>
                {
                    // The margin is computed before the zero test, but the division happens only
                    // when the criterion is non-zero.
                    var viaMargin = via.MaxCurrentDensityCriteria - via.MaxCurrentDensity;

                    return via.MaxCurrentDensityCriteria == 0 ? double.MaxValue : viaMargin / via.MaxCurrentDensityCriteria;
                });

            if (worstViaRes != null)
            {
                var maxViaCurrentDensity = worstViaRes.MaxCurrentDensityCriteria;
                // Abs is used here, unlike the other guards, so a negative criterion still produces
                // a row.
                if (System.Math.Abs(maxViaCurrentDensity) > 1e-12)
                {
                    var viaMax = maxViaCurrentDensity;
                    var viaCurrent = worstViaRes.MaxCurrentDensity;
                    double viaMargin = viaMax - viaCurrent;
                    var isViaPass = viaMargin >= 0;
                    // Pass/fail is decided from the absolute margin, and only this fraction goes
                    // to PrepareMarginInPercent.
                    var viaCurrentMarginInPercents = viaMargin / maxViaCurrentDensity;
                    AddObjectsLine(new Item("Via Current Density"), new Item(PrepareMarginInPercent(viaCurrentMarginInPercents)),
                        GetCommonPassFailItem(isViaPass), new Item(worstViaRes.Net));
                }
            }
        }
    }
}
