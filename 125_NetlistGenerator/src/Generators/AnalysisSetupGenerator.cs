/*
 * Builds the analysis section of a SPICE netlist from the output settings. Each enabled analysis
 * becomes one or more dot statements, written in a fixed order after a comment header. Text goes
 * through GeneratorBase's AddTextBlock and AddSpiceLine, so blocks are newline-separated and long
 * lines wrap with '+' continuations. Transient timing can be derived from the signal frequencies
 * of the document's components, and Fourier output lists the save names. Temperature sweep,
 * parameter sweep, Monte Carlo and sensitivity commands go inside one .CONTROL/.ENDC block, where
 * sensitivity excludes the other three.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrivoMex.Common.DocumentViews.Models;
using BrivoMex.Common.DocumentViews.Models.Analysis.DCSweep;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;
using BrivoMex.Common.DocumentViews.Models.Analysis.Transient;
using BrivoMex.Common.DocumentViews.Models.Config;
using NetlistGenerator.Helpers;
using EDP;

namespace NetlistGenerator.Generators
{
    /// <summary>
    /// Output is produced when GeteratedText is read, which calls Generate. The constructor only
    /// stores references, so changes made to the passed lists before that read appear in the
    /// output.
    /// </summary>
    public class AnalysisSetupGenerator : GeneratorBase
    {
        private readonly IDocument document;
        private readonly OutputSettings outputSettings;
        /// <summary>
        /// Names written in reverse order as braced arguments of the .FOUR statement.
        /// </summary>
        private readonly List<string> saveNames;
        /// <summary>
        /// Each net except the transfer-function reference node gets its own .TF statement.
        /// </summary>
        private readonly List<string> netNames;

        public AnalysisSetupGenerator(IDocument document, OutputSettings outputSettings, List<string> saveNames, List<string> netNames)
        {
            this.document = document;
            this.outputSettings = outputSettings;
            this.saveNames = saveNames;
            this.netNames = netNames;
        }

        /// <summary>
        /// This call order fixes the statement order in the netlist. The control block is emitted
        /// last, after all dot statements.
        /// </summary>
        protected override void Generate()
        {
            GenerateHeader();
            GenerateDcSweep();
            GenerateAcSweep();
            GenerateTransient();
            GenerateTransferFunction();
            GeneratePoleZero();
            GenerateNoise();
            GenerateOperatingPoint();
            GenerateControlBlock();
        }

        private void GenerateOperatingPoint()
        {
            if (!outputSettings.OperatingPoint) return;
            AddTextBlock(".OP");
        }

        private void GenerateDcSweep()
        {
            if (!outputSettings.DcSweep) return;

            // Only enabled parameters count, and only the first two are used: one source plus an
            // optional nested second one. Example: enabled V1 0 5 0.1 and V2 0 1 0.5 give '.DC V1
            // 0 5 0.1 V2 0 1 0.5'.
            var parameters = outputSettings.AnalysisSetup.DcSweep.Parameters.Where(x => x.Enabled).ToList();
            if (parameters.Count == 0) return;

            var param = parameters[0];

            var dcSweepString = ".DC " + param.Name + " " + param.From.Value + " " + param.To.Value + " " + param.Step.Value;
            if (parameters.Count > 1)
            {
                param = parameters[1];
                dcSweepString += " " + param.Name + " " + param.From.Value + " " + param.To.Value + " " + param.Step.Value;
            }

            AddTextBlock(dcSweepString);
        }

        private void GenerateTransient()
        {
            if (!outputSettings.Transient) return;

            var transient = outputSettings.AnalysisSetup.Transient;

            var startTime = transient.StartTime.Value;
            var stopTime = transient.StopTime.Value;
            var step = transient.Step.Value;
            var fundamentalFrequency = transient.FundamentalFrequency.Value;
            var numberOfHarmonics = transient.NumberOfHarmonics.Value;

            // With UsePeriods, the typed times are replaced by values derived from component
            // frequencies. If no component reports a positive frequency, the typed values stay.
            if (transient.UsePeriods)
            {
                double maxFrequency, maxPeriod;
                GetMaxFrequency(out maxFrequency, out maxPeriod);

                if (maxFrequency > 0)
                {
                    // Missing, unparsable or non-positive entries fall back to 5 periods and 25
                    // points per period of the fastest signal.
                    if (!double.TryParse(transient.Periods.Value, out double periods) || periods <= 0)
                        periods = 5;
                    if (!double.TryParse(transient.Points.Value, out double points) || points <= 0)
                        points = 25;

                    // Example: components at 1 kHz and 10 kHz give maxFrequency 10000 and
                    // maxPeriod 0.001. That makes stop = 5 × 0.001 = 5 ms, step = 1 / (25 × 10000)
                    // = 4 µs and fundamental = 1000 Hz. The run spans several periods of the
                    // slowest signal while sampling the fastest one at 25 points per period.
                    startTime = "0";
                    stopTime = (periods * maxPeriod).DoubleToSpiceString();
                    step = (1 / (points * maxFrequency)).DoubleToSpiceString();
                    fundamentalFrequency = (1 / maxPeriod).DoubleToSpiceString();
                    numberOfHarmonics = "10";
                }
            }

            // Fields follow the SPICE order TSTEP TSTOP TSTART TMAX, with the step reused as the
            // maximum internal step.
            var tranString = ".TRAN " + step + " " + stopTime + " " + startTime + " " + step;
            if (transient.UIC)
                tranString += " UIC";

            AddTextBlock(tranString);

            // Fourier receives the same fundamental and harmonic count, including any values
            // derived above, so it matches the simulated span.
            if (transient.Fourier)
                GenerateFourier(fundamentalFrequency, numberOfHarmonics);
        }

        private void GenerateAcSweep()
        {
            if (!outputSettings.AcSweep) return;

            var acSweep = outputSettings.AnalysisSetup.AcSweep;

            var type = AnalysisConfig.GetAcSweepTypeString(acSweep.Type);

            var acSweepString = ".AC " + type + " " + acSweep.Points.Value + " " + acSweep.StartFrequency.Value + " " + acSweep.EndFrequency.Value;

            AddTextBlock(acSweepString);
        }

        private void GenerateNoise()
        {
            if (!outputSettings.Noise) return;

            var acSweep = outputSettings.AnalysisSetup.AcSweep;

            var refNode = acSweep.RefNode;
            // Ground ("0") or an empty reference gives a single-node V(out). Any other reference
            // gives the differential V(out,ref).
            string refNodeString = !string.IsNullOrEmpty(refNode) && refNode != "0" ? "," + refNode : string.Empty;

            var sweepType = AnalysisConfig.GetAcSweepTypeString(acSweep.Type);

            // Reuses the AC sweep's type, point count and frequency range, so noise and .AC cover
            // the same frequencies; the trailing value is the points-per-summary count.
            var noiseString = string.Format(".NOISE V({0}{1}) {2} {3} {4} {5} {6} {7}",
                acSweep.OutputNode, refNodeString, acSweep.NoiseSource, sweepType, acSweep.Points.Value, acSweep.StartFrequency.Value, acSweep.EndFrequency.Value, acSweep.NoisePointsPerSummary);

            AddTextBlock(noiseString);
        }

        private void GeneratePoleZero()
        {
            if (!outputSettings.PoleZero) return;

            var operatingPoint = outputSettings.AnalysisSetup.OperationPoint;

            var transferFunctionType = AnalysisConfig.GetOperationPointPoleZeroTransferFunctionTypeString(operatingPoint.TransferFunctionType);

            var analysisType = AnalysisConfig.GetOperationPointPoleZeroAnalysisTypeString(operatingPoint.AnalysisType);

            // Arguments are input node pair, output node pair, then the transfer-function type and
            // analysis type strings mapped by AnalysisConfig.
            var tfString = ".PZ " + operatingPoint.Input + " " + operatingPoint.InputRef + " " + operatingPoint.Output + " " + operatingPoint.OutputRef + " " + transferFunctionType + " " +
                           analysisType;

            AddTextBlock(tfString);
        }

        private void GenerateTransferFunction()
        {
            if (!outputSettings.TransferFunction) return;

            var operatingPoint = outputSettings.AnalysisSetup.OperationPoint;

            var refNode = operatingPoint.RefNode;
            string refNodeString = !string.IsNullOrEmpty(refNode) && refNode != "0" ? "," + refNode : string.Empty;

            // One .TF per net. The reference node itself is skipped, compared case-insensitively,
            // so no V(ref,ref) line is written.
            foreach (var netName in netNames)
            {
                if (string.Equals(netName, refNode, StringComparison.OrdinalIgnoreCase))
                    continue;

                var tfString = ".TF V(" + netName + refNodeString + ") " + operatingPoint.Source;
                AddTextBlock(tfString);
            }
        }

        private void GenerateFourier(string fundamentalFrequency, string numberOfHarmonics)
        {
            // The harmonic count is written as a separate statement ahead of the .FOUR line.
            var nfreqsString = ".SET NFREQS=" + numberOfHarmonics;
            AddTextBlock(nfreqsString);

            var fourierString = ".FOUR " + fundamentalFrequency;
            // ToList copies the list before reversing, so the caller's saveNames keeps its order.
            // The long braced list is then wrapped by AddSpiceLine.
            var netsList = saveNames.ToList();
            netsList.Reverse();
            foreach (var name in netsList)
                fourierString += " {" + name + "}";

            AddSpiceLine(fourierString, "+");
        }

        private void GenerateTempSweep()
        {
            var advancedSettings = outputSettings.AdvancedSettings;

            // Only reached from GenerateControlBlock, so this line always lands inside .CONTROL.
            if (!advancedSettings.TempSweep) return;

            var tempString = "SWEEP OPTION[TEMP] " + advancedSettings.StartTemperature.Value + " " + advancedSettings.StopTemperature.Value + " " + advancedSettings.StepTemperature.Value;
            AddTextBlock(tempString);
        }

        private void GenerateParamSweep()
        {
            var advancedSettings = outputSettings.AdvancedSettings;

            if (!advancedSettings.Sweep) return;

            // Every enabled parameter is appended to a single SWEEP command, which AddSpiceLine
            // wraps when it exceeds 80 characters.
            var parameters = advancedSettings.Parameters.Where(x => x.Enabled).ToList();
            if (parameters.Count == 0) return;

            var sweepString = "SWEEP";
            foreach (var parameter in parameters)
                sweepString += " " + GetParamSweepString(parameter);

            AddSpiceLine(sweepString);
        }

        private string GetParamSweepString(SweepParameter parameter)
        {
            var sweepType = SweepConfig.GetSweepTypeString(parameter.Type);

            string rangeString;

            // Linear-points and decade sweeps put the type keyword before the name. List sweeps
            // put it after the name, followed by the value list. Any other type writes no keyword,
            // only the name, an optional 'relative' flag and from/to/step.
            switch (parameter.Type)
            {
                case SweepType.LinearPoints:
                case SweepType.Decade:
                    rangeString = sweepType + " " + parameter.Name + " " + parameter.From.Value + " " + parameter.To.Value + " " + parameter.Step.Value; break;
                case SweepType.List:
                    rangeString = parameter.Name + " " + sweepType + " " + parameter.Values; break;
                default:
                    var relative = parameter.Relative ? " relative" : string.Empty;
                    rangeString = parameter.Name + relative + " " + parameter.From.Value + " " + parameter.To.Value + " " + parameter.Step.Value; break;
            }

            return rangeString;
        }

        private void GenerateMonteCarlo()
        {
            var advancedSettings = outputSettings.AdvancedSettings;

            if (!advancedSettings.MonteCarlo) return;

            var distribution = GetMonteCarloDistributionTypeString(advancedSettings.Distribution);

            // One TOLGROUP line per enabled tolerance whose type maps to a group name; unmapped
            // types are skipped. All groups share the one distribution string.
            foreach (var tolerance in advancedSettings.Tolerances)
            {
                if (!tolerance.Enabled) continue;
                var group = GetMonteCarloGroupName(tolerance.Type);
                if (string.IsNullOrEmpty(group)) continue;
                // Deviation is formatted with the invariant culture, so the decimal separator is
                // always a dot.
                string deviation = Convert.ToString(tolerance.Value, CultureInfo.InvariantCulture);
                var mcString = "TOLGROUP " + group + " DEV=" + deviation + " " + distribution;
                AddTextBlock(mcString);
            }

            // The MC run line follows all group lines and is written even when no group line was
            // produced.
            var runString = string.Format("MC {0} SEED={1}", advancedSettings.NumberOfRuns, advancedSettings.Seed);
            AddTextBlock(runString);
        }

        private void GenerateSensitivity()
        {
            var advancedSettings = outputSettings.AdvancedSettings;

            if (!advancedSettings.Sensitivity) return;

            // Group deviations and custom per-parameter deviations are switched independently.
            // MEASSENS RUN is still written if both are off or produce no lines.
            if (advancedSettings.SensitivityGroupDeviationsEnabled)
                foreach (var sensitivity in advancedSettings.SensitivityGroups)
                {
                    if (!sensitivity.Enabled) continue;
                    var group = GetSensitivityGroupName(sensitivity.Type);
                    if (string.IsNullOrEmpty(group)) continue;
                    // ActualValue is inserted as-is after DEV=, unlike the Monte Carlo deviation,
                    // which is converted from a number.
                    string deviation = sensitivity.Deviation.ActualValue;
                    var mcString = "MEASSENS GROUP " + group + " DEV=" + deviation;
                    AddTextBlock(mcString);
                }

            if (advancedSettings.SensitivityCustomDeviationsEnabled)
                foreach (var sensitivity in advancedSettings.SensitivityParameters)
                {
                    if (!sensitivity.Enabled) continue;
                    var name = sensitivity.Name;
                    if (string.IsNullOrEmpty(name)) continue;
                    string deviation = sensitivity.Deviation.ActualValue;
                    var mcString = "MEASSENS " + name + " DEV=" + deviation;
                    AddTextBlock(mcString);
                }

            var runString = "MEASSENS RUN";
            AddTextBlock(runString);
        }

        private void GenerateControlBlock()
        {
            var advancedSettings = outputSettings.AdvancedSettings;

            // Nothing is written, not even the .CONTROL wrapper, unless at least one advanced
            // option is on.
            if (!advancedSettings.TempSweep && !advancedSettings.Sweep && !advancedSettings.MonteCarlo && !advancedSettings.Sensitivity) return;

            AddTextBlock(".CONTROL");

            // Sensitivity takes precedence: when it is on, sweep, temperature and Monte Carlo
            // settings are not written even if enabled.
            if (advancedSettings.Sensitivity)
            {
                GenerateSensitivity();
            }
            else
            {
                GenerateParamSweep();
                GenerateTempSweep();
                GenerateMonteCarlo();
            }

            AddTextBlock(".ENDC");
        }

        private void GenerateHeader()
        {
            AddTextBlock("*Selected Circuit Analyses:");
        }

        /// <summary>
        /// Tolerance types without a case return empty, which makes GenerateMonteCarlo skip them.
        /// </summary>
        private string GetMonteCarloGroupName(ToleranceParameterType toleranceType)
        {
            switch (toleranceType)
            {
                case ToleranceParameterType.Resistor: return "Resistor";
                case ToleranceParameterType.Capacitor: return "Capacitor";
                case ToleranceParameterType.Inductor: return "Inductor";
                case ToleranceParameterType.Transistor: return "Transistor";
                case ToleranceParameterType.DcSource: return "DcSource";
                case ToleranceParameterType.DigitalTp: return "DigitalTp";
                default: return string.Empty;
            }
        }

        private string GetMonteCarloDistributionTypeString(MonteCarloDistributionType distributionType)
        {
            switch (distributionType)
            {
                case MonteCarloDistributionType.Uniform: return "Uniform";
                case MonteCarloDistributionType.Gauss: return "Gauss";
                case MonteCarloDistributionType.Worst: return "Worst";
                // Any unmapped distribution is written as Uniform.
                default: return "Uniform";
            }
        }

        private string GetSensitivityGroupName(SensitivityGroupType groupType)
        {
            switch (groupType)
            {
                case SensitivityGroupType.Resistor: return "Resistor";
                case SensitivityGroupType.Capacitor: return "Capacitor";
                case SensitivityGroupType.Inductor: return "Inductor";
                case SensitivityGroupType.Transistor: return "Transistor";
                case SensitivityGroupType.DcSource: return "DcSource";
                // Global parameters map to the group name 'Param'. Unmapped types return empty and
                // GenerateSensitivity skips them.
                case SensitivityGroupType.GlobalParameter: return "Param";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Scans every component. maxFrequency is the highest reported frequency, and maxPeriod is
        /// the period of the lowest positive one, so 50 Hz and 1 kHz give 1000 and 0.02. Zero or
        /// negative frequencies change neither value, and if all components report such values,
        /// both stay 0.
        /// </summary>
        private void GetMaxFrequency(out double maxFrequency, out double maxPeriod)
        {
            maxFrequency = 0;
            maxPeriod = 0;

            var compCount = document.DM_ComponentCount();
            for (var i = 0; i < compCount; i++)
            {
                var component = document.DM_Components(i);
                var freq = component.GetSignalFrequency();
                maxFrequency = Math.Max(freq, maxFrequency);
                if (freq <= 0) continue;
                var period = 1 / freq;
                maxPeriod = Math.Max(period, maxPeriod);
            }
        }
    }
}
