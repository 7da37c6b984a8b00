/*
 * Builds the detail tables for one simulated power network. Each constructor sets a header row,
 * fetches that network's NetworkResult from the simulator and appends rows for the matching
 * source, load or series-element results, or for their individual pins. Numbers are formatted by
 * StringUtils.DoubleToEngineerString with the base class's DefaultSignificantCount. The tables
 * differ in how they show values that do not apply: some cells are left blank, and a zero limit is
 * shown as "&infin;" instead of a margin. All work happens in the constructors, so a table shows
 * the results present when it is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PDNA.Common;
using PDNA.DataModel;
using PDNA.DataModel.ResultDataModel;

using PDNAnalyzer.Data;
using PDNAnalyzer.Source_Code;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    /// <summary>
    /// This component definition summary.
    /// </summary>
    public partial class ResultTableNetworkDetailsComponentDefinitionSummary : ResultTable
    {
        /// <summary>
        /// Rows come out grouped by kind: all source results first, then loads, then series
        /// elements, each group in the order GetAllResultsByTypes returns it.
        /// </summary>
        public ResultTableNetworkDetailsComponentDefinitionSummary(SimulatorManager simulator, NetworkModel network, string tableId) : base(simulator, tableId)
        {
            // The 19 header cells line up one-to-one with the AddItems calls in the loop below, so
            // a column added, removed or moved here must be changed there in the same position.
            Header = new Line("ID", "Ref Des", "Type", "In+ Pins", "In- Pins", "Out+ Pins", "Out- Pins", "S+", "S-", "Vout (V)", "Efficiency (%)", "Ibias (A)", "Resistance", "Load Current (A)", "Vmin", "Vmax", "Iout max (A)", "PD max (W)", "Pin Current max (A)");

            NetworkResult nr = simulator.SimulateResult.GetNetworkResult(network);

            // Each typed list is cast to the shared base CompPinResult so that all three kinds can
            // go through one loop and one set of Extract helpers.
            List<CompPinResult> temp = nr.GetAllResultsByTypes<SourceResult>().Cast<CompPinResult>().ToList();
            temp.AddRange(nr.GetAllResultsByTypes<LoadResult>().Cast<CompPinResult>().ToList());
            temp.AddRange(nr.GetAllResultsByTypes<SeriesElementResult>().Cast<CompPinResult>().ToList());

            foreach (CompPinResult cpResult in temp)
            {
                // AddLine appends an empty row and returns it; cells are then added left to right
                // in header order.
                Line line = AddLine();
                line.AddItems(new Item(cpResult.ID));
                line.AddItems(new Item(cpResult.GetRefDes()));
                line.AddItems(new Item(cpResult.ModelType));
                line.AddItems(new Item(ExtractInPlusPins(cpResult)));
                line.AddItems(new Item(ExtractInMinusPins(cpResult)));
                line.AddItems(new Item(ExtractOutPlusPins(cpResult)));
                line.AddItems(new Item(ExtractOutMinusPins(cpResult)));
                line.AddItems(new Item(ExtractSPlusPins(cpResult)));
                line.AddItems(new Item(ExtractSMinusPins(cpResult)));
                // Numeric columns go through TryToGetStringFromDouble because each Extract helper
                // returns null for a component kind the value does not apply to, giving a blank
                // cell instead of a number.
                line.AddItems(new Item(TryToGetStringFromDouble(ExtractVout(cpResult))));
                line.AddItems(new Item(TryToGetStringFromDouble(ExtractEfficiency(cpResult))));
                line.AddItems(new Item(TryToGetStringFromDouble(ExtractBias(cpResult))));
                line.AddItems(new Item(TryToGetStringFromDouble(ExtractResistance(cpResult))));
                line.AddItems(new Item(TryToGetStringFromDouble(ExtractLoadCurrent(cpResult))));
                line.AddItems(new Item(TryToGetStringFromDouble(ExtractVMin(cpResult))));
                line.AddItems(new Item(TryToGetStringFromDouble(ExtractVMax(cpResult))));
                line.AddItems(new Item(TryToGetStringFromDouble(ExtractIOut(cpResult))));
                line.AddItems(new Item(TryToGetStringFromDouble(ExtractPDMax(cpResult))));
                line.AddItems(new Item(TryToGetStringFromDouble(ExtractPinCurrentMax(cpResult))));
            }
        }

        /// <summary>
        /// The value comes from the result's PinModel, cast to the model type that matches the
        /// result type. Results that are neither resistor loads nor series elements get null, so
        /// their Resistance cell is blank.
        /// </summary>
        private double? ExtractResistance(CompPinResult cpr)
        {
            if (cpr is ResistorLoadResult)
            {
                return ((cpr as ResistorLoadResult).PinModel as ResisterLoadModel).ResistanceParameter;
            }
            else if (cpr is SeriesElementResult)
            {
                return ((cpr as SeriesElementResult).PinModel as SeriesElementModel).ResistanceParameter;
            }
            else
            {
                //not used for voltage regulator model
            }

            return null;
        }
        /// <summary>
        /// Only current loads and resistor loads have a minimum-voltage limit. Each branch casts to
        /// its concrete result type before calling GetMinVoltage, and every other kind returns
        /// null.
        /// </summary>
        private double? ExtractVMin(CompPinResult cpr)
        {
            if (cpr is CurrentLoadResult)
            {
                return (cpr as CurrentLoadResult).GetMinVoltage();
            }
            else if (cpr is ResistorLoadResult)
            {
                return (cpr as ResistorLoadResult).GetMinVoltage();
            }
            else
            {
                //not used for other Comp Pin model
            }

            return null;
        }
        /// <summary>
        /// Mirrors ExtractVMin for the upper limit: a value only for current and resistor loads,
        /// null for all other kinds.
        /// </summary>
        private double? ExtractVMax(CompPinResult cpr)
        {
            if (cpr is CurrentLoadResult)
            {
                return (cpr as CurrentLoadResult).GetMaxVoltage();
            }
            else if (cpr is ResistorLoadResult)
            {
                return (cpr as ResistorLoadResult).GetMaxVoltage();
            }
            else
            {
                //not used for other Comp Pin model
            }

            return null;
        }

        /// <summary>
        /// For example, a series element has no VMin, so it gets null and shows an empty string. A
        /// resistor load's VMin is a value and is rendered in engineering notation.
        /// </summary>
        private string TryToGetStringFromDouble(double? dbl)
        {
            if (dbl == null)
            {
                return "";
            }
            else return StringUtils.DoubleToEngineerString(dbl.Value, DefaultSignificantCount);
        }
        /// <summary>
        /// Builds a "component-pins" label: the component designator of the first pin, a hyphen,
        /// then the distinct pin designators as grouped by StringUtils.GroupDesignators. A null or
        /// empty pin set gives an empty string.
        /// </summary>
        private string GetPinsStr(IEnumerable<PinObject> pins)
        {
            // The sequence is walked several times in this method (two counts, the loop and
            // FirstOrDefault), so it has to yield the same pins each time.
            if (pins == null || pins.Count() == 0)
            {
                return "";
            }

            // The list capacity is set to the pin count, because every pin adds exactly one
            // designator before duplicates are removed.
            List<string> designators = new List<string>(pins.Count());
            foreach (PinObject pin in pins)
            {
                designators.Add(pin.Designator);
            }
            // Duplicates are dropped before grouping, so designators "1", "1", "2" reach
            // GroupDesignators as "1", "2".
            designators = designators.Distinct().ToList();
            string str = StringUtils.GroupDesignators(designators);
            // FirstOrDefault cannot be null here because the empty case returned earlier. Only the
            // first pin's component is used, so every pin passed in is expected to belong to the
            // same component.
            return pins.FirstOrDefault().Component.Designator + "-" + str;
        }


    }
    /// <summary>
    /// This series element pin voltage current details.
    /// </summary>
    public class ResultTableNetworkDetailsSeriesElementPinVoltageCurrentDetails : ResultTable
    {
        /// <summary>
        /// One row per pin of each series element. Each row shows the owning result's ID, the
        /// terminal, the component and pin designators, and that pin's simulated voltage and
        /// current.
        /// </summary>
        public ResultTableNetworkDetailsSeriesElementPinVoltageCurrentDetails(SimulatorManager simulator, NetworkModel network, string tableId) : base(simulator, tableId)
        {
            Header = new Line("ID", "Terminal", "Ref Des", "Pin", "Pin Voltage (V)", "Pin Current (A)");

            // Series elements are visited in the order GetAllResultsByTypes returns them, and
            // their pins in PinDetailResults order.
            foreach (SeriesElementResult ser in simulator.SimulateResult.GetNetworkResult(network).GetAllResultsByTypes<SeriesElementResult>())
            {
                foreach (PinDetailResult pinResult in ser.PinDetailResults)
                {
                    AddObjectsLine(pinResult.CompPinResult.ID,
                                    pinResult.Terminal,
                                    pinResult.PinResult.Pin.Component.Designator,
                                    pinResult.PinResult.Pin.Designator,
                                    StringUtils.DoubleToEngineerString(pinResult.PinResult.Voltage, DefaultSignificantCount),
                                    StringUtils.DoubleToEngineerString(pinResult.PinResult.Current, DefaultSignificantCount)
                                );
                }
            }
        }
    }
    /// <summary>
    /// This series element performance summary.
    /// </summary>
    public class ResultTableNetworkDetailsSeriesElementPerformanceSummary : ResultTable
    {
        /// <summary>
        /// One row per series element, comparing its actual current with its maximum-current limit.
        /// </summary>
        public ResultTableNetworkDetailsSeriesElementPerformanceSummary(SimulatorManager simulator, NetworkModel network, string tableId) : base(simulator, tableId)
        {
            Header = new Line("ID", "Ref Des", "Pass / Fail", "Voltage (V)", "Resistance (Ohms)", "Max Current (A)", "Actual Current (A)", "Margin (A)", "Margin (%)", "Actual Voltage Drop (V)");

            foreach (SeriesElementResult ser in simulator.SimulateResult.GetNetworkResult(network).GetAllResultsByTypes<SeriesElementResult>())
            {
                // The pass/fail result is computed once and turned into the shared pass/fail cell
                // by GetCommonPassFailItem.
                var isPass = ser.IsPassCritieria();

                // A maximum-current limit below 1e-12 counts as "no limit", and the absolute
                // margin shows "&infin;" instead of a number. For example, a limit of 0 A gives
                // "&infin;", while a 2 A limit shows the formatted CurrentMargin. The percent
                // margin is formatted by PrepareMarginInPercent whatever the limit.
                AddObjectsLine(ser.ID, ser.GetRefDes(), 
                    GetCommonPassFailItem(isPass),
                    StringUtils.DoubleToEngineerString(ser.GetVoltageParameter(), DefaultSignificantCount), 
                    StringUtils.DoubleToEngineerString(ser.GetResistorParameter(), DefaultSignificantCount), 
                    StringUtils.DoubleToEngineerString(ser.GetMaxCurrentCriteria(), DefaultSignificantCount), 
                    StringUtils.DoubleToEngineerString(ser.ActualCurrent, DefaultSignificantCount),
                    ser.GetMaxCurrentCriteria() < 1e-12 ? "&infin;" : StringUtils.DoubleToEngineerString(ser.CurrentMargin, DefaultSignificantCount),
                    PrepareMarginInPercent(ser.CurrentMarginInPercent),
                    StringUtils.DoubleToEngineerString(ser.ActualVoltage, DefaultSignificantCount)
                );
            }
        }
    }
    /// <summary>
    /// This load pin voltage current details.
    /// </summary>
    public class ResultTableNetworkDetailsLoadPinVoltageCurrentDetails : ResultTable
    {
        /// <summary>
        /// Loads are picked by filtering CompPinModelResults with a type test, which keeps them in
        /// the order of that collection. Each load contributes one row per pin.
        /// </summary>
        public ResultTableNetworkDetailsLoadPinVoltageCurrentDetails(SimulatorManager simulator, NetworkModel network, string tableId) : base(simulator, tableId)
        {
            Header = new Line("ID", "Load Type", "Terminal", "Ref Des", "Pin", "Pin Voltage (V)", "Pin Current (A)");

            foreach (LoadResult ldr in simulator.SimulateResult.GetNetworkResult(network).CompPinModelResults.Where(x => x is LoadResult).Cast<LoadResult>())
            {
                foreach (PinDetailResult pinResult in ldr.PinDetailResults)
                {
                    // AddStringsLine takes the cells as strings; ModelType fills the Load Type
                    // column.
                    AddStringsLine(pinResult.CompPinResult.ID,
                                    pinResult.CompPinResult.ModelType,
                                    pinResult.Terminal,
                                    pinResult.PinResult.Pin.Component.Designator,
                                    pinResult.PinResult.Pin.Designator,
                                    StringUtils.DoubleToEngineerString(pinResult.PinResult.Voltage, DefaultSignificantCount),
                                    StringUtils.DoubleToEngineerString(pinResult.PinResult.Current, DefaultSignificantCount)
                                );
                }
            }
        }
    }
    /// <summary>
    /// This load performance summary.
    /// </summary>
    public class ResultTableNetworkDetailsLoadPerformanceSummary : ResultTable
    {
        /// <summary>
        /// One row per load: the load's limits, the actual voltage and current, and the weakest
        /// power pin and strongest ground pin.
        /// </summary>
        public ResultTableNetworkDetailsLoadPerformanceSummary(SimulatorManager simulator, NetworkModel network, string tableId) : base(simulator, tableId)
        {
            Header = new Line("ID", "Load Type", "Ref Des", "Pass / Fail", "Load Value", "Min Voltage (V)", "Max Voltage (V)", "Actual Voltage", "Margin (V)", "Margin (%)", "Min Pwr Pin", "Voltage (V)", "Max Gnd Pin", "Voltage (V)", "Actual Current (A)");

            foreach (LoadResult ldr in simulator.SimulateResult.GetNetworkResult(network).CompPinModelResults.Where(x => x is LoadResult).Cast<LoadResult>())
            {
                // These cells start empty and are filled only for resistor and current loads. Any
                // other load kind leaves its value, limits and margins blank.
                string loadValue = "";
                string minVoltageCriteria = "";
                string maxVoltageCriteria = "";
                string marginVoltage = "";
                string marginVoltageInPercent = "";

                string compPinRefDes = ldr.ID;
                string compPinModelType = ldr.ModelType;
                string refDes = ldr.GetRefDes();
                // Only resistor and current loads are judged, so other loads keep this empty
                // pass/fail cell instead of a verdict.
                Item passFail = new Item("");

                if (ldr is ResistorLoadResult || ldr is CurrentLoadResult)
                {
                    //current load and resistor load has their pass/fail property
                    var isPass = ldr.IsPassCritieria();
                    passFail = GetCommonPassFailItem(isPass);

                    if (ldr is ResistorLoadResult)
                    {
                        // The unit is appended straight after the number, so a resistor load reads
                        // as the engineering string followed by "Ohm", and a current load by "A".
                        loadValue = StringUtils.DoubleToEngineerString(ldr.GetValue(), DefaultSignificantCount) + "Ohm";
                    }
                    // These are two separate checks rather than if/else. The outer condition
                    // guarantees that at least one of them matches.
                    if (ldr is CurrentLoadResult)
                    {
                        loadValue = StringUtils.DoubleToEngineerString(ldr.GetValue(), DefaultSignificantCount) + "A";
                    }

                    minVoltageCriteria = StringUtils.DoubleToEngineerString(ldr.GetMinVoltage(), DefaultSignificantCount);
                    maxVoltageCriteria = StringUtils.DoubleToEngineerString(ldr.GetMaxVoltage(), DefaultSignificantCount);
                    marginVoltage = StringUtils.DoubleToEngineerString(ldr.MarginVoltage, DefaultSignificantCount);
                    marginVoltageInPercent = PrepareMarginInPercent(ldr.MarginVolatageInPercent);
                }

                // The measured columns below are filled for every load kind, whether or not it has
                // limits.
                string actualVoltage = StringUtils.DoubleToEngineerString(ldr.ActualVoltage, DefaultSignificantCount);
                string minPwrPin = ldr.MinPwrPin;
                string actualMinPwrVoltage = StringUtils.DoubleToEngineerString(ldr.ActualMinPowerPinVoltage, DefaultSignificantCount);
                string maxGndPin = ldr.MaxGndPin;
                string actualMaxGndVoltage = StringUtils.DoubleToEngineerString(ldr.ActualMaxGroundPinVoltage, DefaultSignificantCount);
                string actualCurrent = StringUtils.DoubleToEngineerString(ldr.ActualCurrent, DefaultSignificantCount);

                // The arguments follow the 15 header columns. The first "Voltage (V)" belongs to
                // the min power pin and the second to the max ground pin.
                AddObjectsLine(compPinRefDes, compPinModelType, refDes, passFail, loadValue, minVoltageCriteria, maxVoltageCriteria, actualVoltage, marginVoltage, marginVoltageInPercent, minPwrPin, actualMinPwrVoltage, maxGndPin, actualMaxGndVoltage, actualCurrent);
            }
        }
    }

    /// <summary>
    /// This voltage source pin voltage current details.
    /// </summary>
    public class ResultTableNetworkDetailsVoltageSourcePinVoltageCurrentDetails : ResultTable
    {
        /// <summary>
        /// One row per pin of each source. Only pin details that are SourcePinDetailResult are
        /// used, because the per-pin current limit and pin verdict come from that type.
        /// </summary>
        public ResultTableNetworkDetailsVoltageSourcePinVoltageCurrentDetails(SimulatorManager simulator, NetworkModel network, string tableId) : base(simulator, tableId)
        {
            Header = new Line("ID", "SourceType", "Terminal", "Ref Des", "Pin", "Max Pin Current (A)", "Actual Pin Current (A)", "Pass / Fail", "Pin Voltage (V)");

            foreach (SourceResult sr in simulator.SimulateResult.GetNetworkResult(network).CompPinModelResults.Where(x => x is SourceResult).Cast<SourceResult>())
            {
                foreach (SourcePinDetailResult srpdr in sr.PinDetailResults.Where(x => x is SourcePinDetailResult).Cast<SourcePinDetailResult>())
                {
                    // The ID, type, terminal, designators, pin current and voltage are read
                    // through the base PinDetailResult. The max pin current and the pass/fail come
                    // from the source-specific detail, where IsPassCritieria is read as a
                    // property.
                    AddObjectsLine(((PinDetailResult)srpdr).CompPinResult.ID,
                        ((PinDetailResult)srpdr).CompPinResult.ModelType,
                        ((PinDetailResult)srpdr).Terminal,
                        ((PinDetailResult)srpdr).PinResult.Pin.Component.Designator,
                        ((PinDetailResult)srpdr).PinResult.Pin.Designator,
                        StringUtils.DoubleToEngineerString(srpdr.GetMaxPinCurrentCriteria(), DefaultSignificantCount),
                        StringUtils.DoubleToEngineerString(((PinDetailResult)srpdr).PinResult.Current, DefaultSignificantCount),
                        GetCommonPassFailItem(srpdr.IsPassCritieria),
                        StringUtils.DoubleToEngineerString(((PinDetailResult)srpdr).PinResult.Voltage, DefaultSignificantCount)
                    );
                }
            }
        }
    }

    /// <summary>
    /// This voltage source performance summary.
    /// </summary>
    public class ResultTableNetworkDetailsVoltageSourcePerformanceSummary : ResultTable
    {
        /// <summary>
        /// One row per source, with three limit blocks: output current, per-pin current and, for
        /// linear VRMs only, power dissipation. Each block has its limit, actual value and margins.
        /// </summary>
        public ResultTableNetworkDetailsVoltageSourcePerformanceSummary(SimulatorManager simulator, NetworkModel network, string tableId) : base(simulator, tableId)
        {
            Header = new Line("ID", "Source Type", "Ref Des", "Pass / Fail", "Vout setting (V)", "Actual Output Voltage (V)", "Max Output Current (A)", "Actual Output Current (A)", "Margin (A)", "Margin (%)", "Max Pin Current", "Highest Actual (A)", "Margin (A)", "Margin (%)", "Max Power Dissipation (W)", "Actual Power Dissipation (W)", "Margin (W)", "Margin (%)");

            foreach (SourceResult sr in simulator.SimulateResult.GetNetworkResult(network).CompPinModelResults.Where(x => x is SourceResult).Cast<SourceResult>())
            {
                string compPinRefDes = sr.ID;
                string compPinModelType = sr.ModelType;
                string refDes = sr.GetRefDes();
                var isPass = sr.IsPassCritieria();

                string outputVoltageSetting = StringUtils.DoubleToEngineerString(sr.GetOutputVoltageSettings(), DefaultSignificantCount);
                string actualOutputVoltage = StringUtils.DoubleToEngineerString(sr.ActualOutputVoltage, DefaultSignificantCount);

                string maxOutputCurrentCriteria = StringUtils.DoubleToEngineerString(sr.GetMaxCurrentCriteria(), DefaultSignificantCount);
                string actualOutputCurrent = StringUtils.DoubleToEngineerString(sr.ActualOutputCurrent, DefaultSignificantCount);
                string marginCurrent = "";
                string marginCurrentInPercent = "";

                string maxPinCurrentCriteria = StringUtils.DoubleToEngineerString(sr.GetMaxPinCurrentCriteria(), DefaultSignificantCount);
                string actualMaxPinCurrent = StringUtils.DoubleToEngineerString(sr.ActualMaxPinCurrent, DefaultSignificantCount);
                string marginPinCurrent = "";
                string marginPinCurrentInPercent = "";

                string maxPowerDissipationCriteria = "";
                string actualPowerDissipation = "";
                string marginPowerDissipation = "";
                string marginPowerDissipationInPercent = "";

                // A zero output-current limit means no limit, so both margin cells show "&infin;".
                // This compares with exactly 0, while the series-element table uses 1e-12: a limit
                // of 1e-13 A shows "&infin;" there but a number here.
                if (sr.GetMaxCurrentCriteria() != 0)
                {
                    marginCurrent = StringUtils.DoubleToEngineerString(sr.CurrentMargin, DefaultSignificantCount);
                    marginCurrentInPercent = PrepareMarginInPercent(sr.CurrentMarginInPercent);
                }
                else
                {
                    marginCurrent = "&infin;";
                    marginCurrentInPercent = "&infin;";
                }

                // The per-pin current margins follow the same rule on their own limit,
                // independently of the output-current check above.
                if (sr.GetMaxPinCurrentCriteria() != 0)
                {
                    marginPinCurrent = StringUtils.DoubleToEngineerString(sr.PinCurrentMargin, DefaultSignificantCount);
                    marginPinCurrentInPercent = PrepareMarginInPercent(sr.PinCurrentMarginInPercent);
                }
                else
                {
                    marginPinCurrent = "&infin;";
                    marginPinCurrentInPercent = "&infin;";
                }

                // Only linear VRM sources fill the four power-dissipation cells. Every other
                // source leaves them as empty strings, not "&infin;".
                if (sr is LinearVRMSourceResult)
                {
                    LinearVRMSourceResult lvrmSr = (LinearVRMSourceResult)sr;

                    maxPowerDissipationCriteria = StringUtils.DoubleToEngineerString(lvrmSr.MaxPowerDissipationCriteria, DefaultSignificantCount);
                    actualPowerDissipation = StringUtils.DoubleToEngineerString(lvrmSr.ActualPowerDissipation, DefaultSignificantCount);

                    // With a zero dissipation limit, both power margins become "&infin;", just as
                    // for the current limits.
                    if (lvrmSr.MaxPowerDissipationCriteria != 0)
                    {
                        marginPowerDissipation = StringUtils.DoubleToEngineerString(lvrmSr.PowerMargin, DefaultSignificantCount);
                        marginPowerDissipationInPercent = PrepareMarginInPercent(lvrmSr.PowerMarginInPercent);
                    }
                    else
                    {
                        marginPowerDissipation = "&infin;";
                        marginPowerDissipationInPercent = "&infin;";
                    }
                }

                // The argument order follows the 18 header columns in four groups: identity and
                // verdict, output current, pin current, then power dissipation.
                AddObjectsLine(compPinRefDes, compPinModelType, refDes, GetCommonPassFailItem(isPass),
                    outputVoltageSetting, actualOutputVoltage, maxOutputCurrentCriteria, actualOutputCurrent, marginCurrent, marginCurrentInPercent,
                    maxPinCurrentCriteria, actualMaxPinCurrent, marginPinCurrent, marginPinCurrentInPercent,
                    maxPowerDissipationCriteria, actualPowerDissipation, marginPowerDissipation, marginPowerDissipationInPercent
                );
            }
        }
    }

    /// <summary>
    /// This list of violations.
    /// </summary>
    public class ResultTableNetworkDetailsListOfViolations : ResultTable
    {
        /// <summary>
        /// The network's devices that miss their limits, then its vias over their current density, then the
        /// copper over its layer's current density, numbered from 1.
        /// </summary>
        public ResultTableNetworkDetailsListOfViolations(SimulatorManager simulator, NetworkModel network, string tableId) : base(simulator, tableId)
        {
            // Every row has four cells. Device rows carry the result ID and ref des; via and
            // copper rows carry the net name in the ID column and an empty ref des.
            Header = new Line("#", "Description", "ID", "Ref Des");
            // The counter is shared across the three loops and incremented before use, so
            // numbering starts at 1 and continues from one group to the next. For example, two
            // device failures followed by one via violation number the via row 3.
            int counter = 0;
            // Every component-pin result whose IsPassCritieria returns false is listed, with a
            // description built from its model type followed by " out of its limits".
            foreach (CompPinResult cpresult in simulator.SimulateResult.GetNetworkResult(network).CompPinModelResults.Where(x => !x.IsPassCritieria()))
            {
                AddViolationLineForCompPinResult(simulator, ++counter, cpresult, cpresult.ModelType + " out of its limits");
            }
            // A via is listed only when its limit is non-zero and its maximum current density is
            // strictly above it. A zero limit turns the check off, and a value equal to the limit
            // passes.
            foreach (ViaResult viaResult in simulator.SimulateResult.FindViaResultsForNetwork(network)
                .Where(x => x.MaxCurrentDensityCriteria != 0 && x.MaxCurrentDensity > x.MaxCurrentDensityCriteria))
            {
                AddViolationLineForCsvViaResultItem(simulator, ++counter, viaResult, "Via current density over its limit");
            }
            foreach (JsonResultChild child in simulator.SimulateResult.JsonResult.GetAllChildrenByNetwork(network, true, false))
            {
                // Internal and surface layers each have their own current-density limit, read from
                // the conductor settings according to which kind of layer the child is on.
                double limit = child.IsInternalLayer(simulator) ? simulator.Settings.Conductors.InternalLayersMaxCurrentDensity
                    : simulator.Settings.Conductors.SurfaceLayersMaxCurrentDensity;
                // As with vias, a zero limit turns the check off, and only a maximum density
                // strictly above the limit is reported.
                if (limit != 0 && child.CurrentDensityBounds.Max > limit)
                {
                    AddViolationLineForJsonResultChild(simulator, ++counter, child, child.Vertices[0][0], child.Vertices[0][1], "Current density over its layer's limit");
                }
            }
        }

        /// <summary>
        /// Writes the row number, the description, and the result's ID and ref des.
        /// </summary>
        private void AddViolationLineForCompPinResult(SimulatorManager simulator, int counter, CompPinResult cpresult, string description)
        {
            AddObjectsLine(new Item(counter.ToString()), new Item(description), new Item(cpresult.ID), new Item(cpresult.GetRefDes()));
        }

        /// <summary>
        /// Writes the row number, the description and the child's net name, with Ref Des left
        /// empty.
        /// </summary>
        private void AddViolationLineForJsonResultChild(SimulatorManager simulator, int counter, JsonResultChild jrchild, double x, double y, string description)
        {
            AddObjectsLine(new Item(counter.ToString()),
                new Item(description),
                new Item(jrchild.Net),
                new Item("")
            );
        }

        /// <summary>
        /// Writes the row number, the description and the via's net name, with Ref Des left empty.
        /// </summary>
        private void AddViolationLineForCsvViaResultItem(SimulatorManager simulator, int counter, ViaResult viaResult, string description)
        {
            AddObjectsLine(new Item(counter.ToString()),
                new Item(description),
                new Item(viaResult.Net),
                new Item("")
            );
        }

        /// <summary>
        /// Converts both coordinates from mils to display units with the visualisation settings,
        /// truncates each toward zero with an int cast, and joins them with " : ". For example,
        /// converted values 12.7 and -3.9 become "12 : -3".
        /// </summary>
        private string CoordsStr(SimulatorManager simulator, double x, double y)
        {
            return ((int)simulator.Settings.Visualisation.ConvertSizeFromMilsToDisplay(x)).ToString() + " : "
                + ((int)simulator.Settings.Visualisation.ConvertSizeFromMilsToDisplay(y)).ToString();
        }
    }
}
