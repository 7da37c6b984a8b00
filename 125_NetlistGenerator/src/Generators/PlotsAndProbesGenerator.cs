/*
 * Writes the plot, measurement and probe commands of the netlist. Generate resets the wave and
 * measurement counters, then GeneratePlots emits one .PLOT per distinct output expression. Each
 * plot is followed by its .MEAS lines and by any histogram, measurement-plot and sensitivity
 * commands, which are tied to those lines through the counters. When nothing is plotted or probed,
 * a default plot of the first net variable is emitted instead. GenerateProbes then writes one
 * .PROBE per distinct schematic probe, choosing each probe's axis from which probe kinds are
 * present. All commands share the parameter format built by GetParametersString and
 * GetCommonParametersString.
 */
using System.Collections.Generic;
using System.Linq;
using BrivoMex.Common.DocumentViews.Models.Analysis;
using DXP;
using EDP;
using NetlistGenerator.Helpers;
using SCH;

namespace NetlistGenerator.Generators
{
    public class PlotsAndProbesGenerator : GeneratorBase
    {
        private readonly List<ISimProbe> simProbes;
        /// <summary>
        /// Keyed by a plot identifier that prefixes every .PLOT and .MEAS line of that group; an
        /// empty key adds no prefix.
        /// </summary>
        private readonly Dictionary<string, List<OutputExpression>> outputExpressions;
        private readonly string firstNetVariable;

        /// <summary>
        /// These counters are shared by GeneratePlots and GetMeasurementString. waveId numbers
        /// plots that carry measurements, and measId numbers measurements that need an ID. Later
        /// lines refer back to the latest value of each.
        /// </summary>
        private int waveId;
        private int measId;

        public PlotsAndProbesGenerator(List<ISimProbe> simProbes, Dictionary<string, List<OutputExpression>> outputExpressions, string firstNetVariable)
        {
            this.simProbes = simProbes;
            this.outputExpressions = outputExpressions;
            this.firstNetVariable = firstNetVariable;
        }

        protected override void Generate()
        {
            // Reset so that each run numbers waves and measurements from 1.
            waveId = 0;
            measId = 0;

            GeneratePlots();
            GenerateProbes();
        }

        /// <summary>
        /// Builds "{name} type {expression}" and appends FROM and TO as named terms only when
        /// non-empty. Every other parameter is appended positionally, even when empty. Then come
        /// ENABLED=0 for a disabled measurement, the current wave ID, and a new measurement ID when
        /// requested. Example: name "Rise", type "RISETIME", expression "V(out)", FROM "1u",
        /// enabled, waveId 1, needId true, measId 0 gives "{Rise} RISETIME {V(out)} FROM={1u}
        /// WAVEID=1 ID=1".
        /// </summary>
        private string GetMeasurementString(string expression, BrivoMex.Common.DocumentViews.Models.Analysis.Measurements.Measurement meas, bool needId)
        {
            var measString = $"{{{meas.Name}}} {meas.Type} {{{expression}}}";

            foreach (var parameter in meas.Parameters)
            {
                var value = parameter.Value.ActualValue.Trim();
                if (string.Equals(parameter.Name, "FROM", System.StringComparison.OrdinalIgnoreCase) || string.Equals(parameter.Name, "TO", System.StringComparison.OrdinalIgnoreCase))
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        measString += $" {parameter.Name}={{{value}}}";
                    }
                }
                else
                {
                    measString += $" {{{value}}}";
                }
            }

            if (!meas.Enabled)
            {
                measString += " ENABLED=0";
            }

            measString += $" WAVEID={waveId}";

            if (needId)
            {
                measString += $" ID={++measId}";
            }

            return measString;
        }

        private void GeneratePlots()
        {
            var generatedPlots = new HashSet<string>();
            var generatedHistoMeas = new HashSet<string>();
            var generatedPlotMeas = new HashSet<string>();
            foreach (var currentPlotOutputExpressions in outputExpressions)
            {
                var plotUniqueId = string.IsNullOrEmpty(currentPlotOutputExpressions.Key) ? string.Empty : currentPlotOutputExpressions.Key + " ";

                foreach (var expression in currentPlotOutputExpressions.Value)
                {
                    var parameters = GetParametersString(expression.ExpressionX, expression.ExpressionY, expression.Plot,
                        expression.Axis, expression.Name, expression.Units, expression.Color);
                    var plotString = ".PLOT " + plotUniqueId + parameters;

                    // Duplicates are detected before the =ID term is added. A repeated plot line
                    // is therefore skipped together with all its measurements and uses no wave ID.
                    if (generatedPlots.Add(plotString))
                    {
                        if (expression.Measurements.Count > 0)
                        {
                            // The pre-increment gives the first plot with measurements =ID(1), and
                            // its measurements carry WAVEID=1.
                            plotString += " =ID(" + ++waveId + ")";
                        }

                        AddTextBlock(plotString);

                        for (var i = 0; i < expression.Measurements.Count; i++)
                        {
                            var measurement = expression.Measurements[i];

                            // Histogram, measurement-plot and sensitivity entries are matched to
                            // this measurement by its index in the list.
                            var measHistoInfoList = expression.MeasHistoInfoList.Where(x => x.MeasNum == i).ToList();
                            var measPlotInfoList = expression.MeasPlotInfoList.Where(x => x.MeasNum == i).ToList();
                            var measSensInfo = expression.MeasSensInfo;
                            var needSens = measSensInfo?.MeasNum == i;

                            // An ID is assigned only when another command must refer to this
                            // measurement. Those commands then use measId, which the call below
                            // has just incremented.
                            var needId = measHistoInfoList.Count > 0 || measPlotInfoList.Count > 0 || needSens;

                            var measString = ".MEAS " + plotUniqueId + GetMeasurementString(expression.ExpressionY, measurement, needId);

                            AddTextBlock(measString);

                            foreach (var histoInfo in measHistoInfoList)
                            {
                                var commonParams = GetCommonParametersString(histoInfo.Plot, histoInfo.Axis, histoInfo.Name, histoInfo.Units, histoInfo.Color);
                                var histMeasString = $".HISTMEAS {commonParams} =BINS({histoInfo.BinsNumber}) =MEASID({measId})";
                                // Identical histogram lines are written once across all plots.
                                if (generatedHistoMeas.Add(histMeasString))
                                {
                                    AddTextBlock(histMeasString);
                                }
                            }

                            foreach (var measPlotInfo in measPlotInfoList)
                            {

                                var commonParams = GetCommonParametersString(measPlotInfo.Plot, measPlotInfo.Axis, measPlotInfo.Name, measPlotInfo.Units, measPlotInfo.Color);
                                var plotMeasString = $".PLOTMEAS {commonParams} =XAXIS({measPlotInfo.XAxis}) =MEASID({measId})";

                                var paramsLine = string.Empty;

                                if (measPlotInfo.Parameters.Count > 0)
                                {
                                    paramsLine = "+";
                                    foreach (var parameter in measPlotInfo.Parameters)
                                    {
                                        paramsLine += " param(" + parameter.Name + "," + parameter.Value + ")";
                                    }
                                }

                                var fullMeasPlotInfoString = plotMeasString + paramsLine;

                                // The duplicate check uses the command plus its parameter line.
                                // The two are written separately, with the parameters going
                                // through AddSpiceLine with the "+" marker.
                                if (generatedPlotMeas.Add(fullMeasPlotInfoString))
                                {
                                    AddTextBlock(plotMeasString);
                                    AddSpiceLine(paramsLine, "+");
                                }
                            }

                            if (needSens && measSensInfo != null)
                            {
                                var sensMeasString = $".SENSMEAS =MEASID({measId})";

                                AddTextBlock(sensMeasString);
                            }
                        }
                    }
                }
            }

            // This fallback runs when no plot line was written and there are no probes. The first
            // net variable goes on plot 1, axis 1, with no name, units or color term.
            if (generatedPlots.Count == 0 && simProbes.Count == 0 && !string.IsNullOrEmpty(firstNetVariable))
            {
                var parameters = GetParametersString(string.Empty, firstNetVariable, 0, 0, string.Empty, string.Empty, 0x00808080);
                var plotString = ".PLOT " + parameters;

                AddTextBlock(plotString);
            }
        }

        private void GenerateProbes()
        {
            // This first pass records which probe kinds exist. GetProbeString needs that before
            // any probe is written, because it moves axes down for missing kinds.
            var voltageProbeExists = false;
            var currentProbeExists = false;
            foreach (var probe in simProbes)
            {

                switch (probe.GetProbeProbeType())
                {
                    case TSimProbeType.eSimProbeTypeVoltage:
                    case TSimProbeType.eSimProbeTypeDifferentialVoltage:
                        voltageProbeExists = true;
                        break;
                    case TSimProbeType.eSimProbeTypeCurrent:
                        currentProbeExists = true;
                        break;
                }
            }

            var probesStrings = new List<string>();
            foreach (var simProbe in simProbes)
            {
                var probeString = GetProbeString(simProbe, voltageProbeExists, currentProbeExists);
                // A probe without a schematic probe gives null and is skipped; identical probe
                // lines are written once.
                if (!string.IsNullOrEmpty(probeString) && !probesStrings.Contains(probeString))
                {
                    probesStrings.Add(probeString);
                    AddTextBlock(probeString);
                }
            }
        }

        private string GetProbeString(ISimProbe probe, bool voltageProbeExists, bool currentProbeExists)
        {
            var schProbe = probe?.GetSchProbe();
            if (schProbe == null)
            {
                return null;
            }

            var expression = GetProbeExpression(probe);
            var probeCustomName = schProbe.GetParameterByName("ProbeCustomName")?.GetState_Text();
            var simulationProbe = schProbe.GetParameterByName("SimulationProbe")?.GetState_Text();

            // Probes always go on plot 1. Voltage uses axis 1. Current uses axis 2 but moves to
            // axis 1 when no voltage probe exists. Power uses axis 3 and moves down one for each
            // missing kind, so with only current and power probes it lands on axis 2. Any other
            // SimulationProbe value keeps axis 1 and no units.
            var plotIndex = 0;
            var axisIndex = 0;
            var units = string.Empty;
            switch (simulationProbe)
            {
                case "V":
                    units = "V";
                    break;
                case "I":
                    axisIndex = 1;
                    units = "A";
                    if (!voltageProbeExists)
                    {
                        axisIndex--;
                    }
                    break;
                case "P":
                    axisIndex = 2;
                    units = "W";
                    if (!voltageProbeExists)
                    {
                        axisIndex--;
                    }
                    if (!currentProbeExists)
                    {
                        axisIndex--;
                    }
                    break;
            }

            var color = (uint)schProbe.GetState_Color();
            var parameters = GetParametersString(string.Empty, expression, plotIndex, axisIndex, probeCustomName, units, color);

            return ".PROBE " + parameters;
        }

        /// <summary>
        /// Produces "{expressionY}", adds " =X(...)" when an X expression exists, and then appends
        /// the common terms.
        /// </summary>
        private string GetParametersString(string expressionX, string expressionY, int plotIndex, int axisIndex, string name, string units, uint color)
        {
            var xExpression = !string.IsNullOrEmpty(expressionX) ? $" =X({expressionX})" : string.Empty;

            var commonParameters = GetCommonParametersString(plotIndex, axisIndex, name, units, color);

                return $"{{{expressionY}}}{xExpression} {commonParameters}";
        }

        /// <summary>
        /// Plot and axis indices are zero-based here and written one-based. Name and units terms
        /// are omitted when empty.
        /// </summary>
        private string GetCommonParametersString(int plotIndex, int axisIndex, string name, string units, uint color)
        {
            var nameString = !string.IsNullOrEmpty(name) ? $" =NAME({name})" : string.Empty;
            var unitsString = !string.IsNullOrEmpty(units) ? $" =UNITS({units})" : string.Empty;
            var colorString = GetColorString(color);

            return $"=PLOT({plotIndex + 1}) =AXIS({axisIndex + 1}){nameString}{unitsString}{colorString}";
        }

        /// <summary>
        /// The two listed values produce no color term. Otherwise red comes from the low byte,
        /// green from the next byte and blue from the third, so 0x00FF8000 gives =RGB(0, 128, 255).
        /// </summary>
        private string GetColorString(uint color)
        {
            if (color == 0x00808080 || color == uint.MaxValue)
            {
                return string.Empty;
            }

            var r = color & 0xFF;
            var g = (color >> 8) & 0xFF;
            var b = (color >> 16) & 0xFF;

            return $" =RGB({r}, {g}, {b})";
        }

        /// <summary>
        /// Only plain voltage probes have their name wrapped in V(...). Other kinds, including
        /// differential voltage, use the probe name as it is.
        /// </summary>
        private string GetProbeExpression(ISimProbe probe)
        {
            var netLabel = probe.GetProbeName();

            if (probe.GetProbeProbeType() == TSimProbeType.eSimProbeTypeVoltage)
            {
                return $"V({netLabel})";
            }

            return netLabel;
        }
    }
}
