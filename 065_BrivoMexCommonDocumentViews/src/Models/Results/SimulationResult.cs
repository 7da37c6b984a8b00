/*
 * Holds the metadata of one simulation result and can derive a default description from a
 * simulation configuration string. SetDefaultDescription picks a builder by result type. Each
 * builder reads named parameters from the config through Utils and forms a short analysis command
 * such as ".tran" or ".ac". It then passes that command to a shared step that appends any enabled
 * extra analyses and sweeps in brackets. Until SetDefaultDescription is called, DefaultDescription
 * is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrivoMex.Common.DocumentViews.Models.Config;

namespace BrivoMex.Common.DocumentViews.Models.Results
{
    public class SimulationResult
    {
        public SimulationResult(SimulationResultType type, string name, string description, DateTimeOffset date, bool isLocked)
        {
            Type = type;
            Name = name;
            Description = description;
            Date = date;
            IsLocked = isLocked;
            // The caller's Description is kept apart from the derived DefaultDescription.
            DefaultDescription = string.Empty;
        }

        /// <summary>
        /// Recomputes DefaultDescription from scratch; a null or empty config, or a type without a
        /// builder, sets it to empty.
        /// </summary>
        public void SetDefaultDescription(string config)
        {
            DefaultDescription = GetAnalysysDefaultDescription(config);
        }

        public SimulationResultType Type{get; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string DefaultDescription { get; private set; }
        public DateTimeOffset Date { get; set; }
        public bool IsLocked{ get; set; }

        private string GetAnalysysDefaultDescription(string config)
        {
            if (string.IsNullOrEmpty(config))
                return string.Empty;

            switch (Type)
            {
                case SimulationResultType.OperationPoint:
                    return GetOpDefaultDescription(config);
                case SimulationResultType.DCSweep:
                    return GetDcDefaultDescription(config);
                case SimulationResultType.Transient:
                    return GetTransientDefaultDescription(config);
                case SimulationResultType.ACSweep:
                    return GetAcDefaultDescription(config);
                default:
                    return string.Empty;
            }
        }

        private string GetOpDefaultDescription(string config)
        {
            // TF and PZ are listed before any sweeps; with both enabled and nothing else the
            // result is ".op [TF, PZ]".
            var additionalAnalyzes = new List<string>();
            if (Utils.AnalysisEnabled(config, "TF_Analysis"))
            {
                additionalAnalyzes.Add("TF");
            }

            if (Utils.AnalysisEnabled(config, "PZ_Analysis"))
            {
                additionalAnalyzes.Add("PZ");
            }
            var cmd = ".op";
            AddAdvancedAnalyzesToDescription(ref cmd, config, additionalAnalyzes);
            return cmd;
        }

        private string GetDcDefaultDescription(string config)
        {
            Utils.GetParamValue(config, "DC_PrimarySource", out string primarySource);
            Utils.GetParamValue(config, "DC_PrimaryStart", out string primaryStart);
            Utils.GetParamValue(config, "DC_PrimaryStop", out string primaryStop);
            Utils.GetParamValue(config, "DC_PrimaryStep", out string primaryStep);
            Utils.GetParamValue(config, "DC_EnableSecondary", out string enableSecondary);
            Utils.GetParamValue(config, "DC_SecondarySource", out string secondarySource);
            Utils.GetParamValue(config, "DC_SecondaryStart", out string secondaryStart);
            Utils.GetParamValue(config, "DC_SecondaryStop", out string secondaryStop);
            Utils.GetParamValue(config, "DC_SecondaryStep", out string secondaryStep);

            // Primary sweep values follow the source in start, stop, step order, e.g. ".dc V1 0 5
            // 0.1"; the secondary sweep is appended only when DC_EnableSecondary converts to true.
            var cmd = ".dc " +
                      $"{primarySource} {primaryStart} {primaryStop} {primaryStep}";
            if (Utils.StringToBool(enableSecondary))
            {
                cmd += $" {secondarySource} {secondaryStart} {secondaryStop} {secondaryStep}";
            }
            // DC adds no analyses of its own, so only sweep options can produce the bracketed
            // suffix.
            AddAdvancedAnalyzesToDescription(ref cmd, config, new List<string>());
            return cmd;
        }

        private string GetTransientDefaultDescription(string config)
        {
            var additionalAnalyzes = new List<string>();
            if (Utils.AnalysisEnabled(config, "TRAN_FourierAnalysis"))
            {
                additionalAnalyzes.Add("Fourier");
            }

            Utils.GetParamValue(config, "TRAN_StepTime", out string stepTime);
            Utils.GetParamValue(config, "TRAN_StopTime", out string stopTime);
            Utils.GetParamValue(config, "TRAN_AlwaysSetDefaults", out string alwaysSetDefaults);
            Utils.GetParamValue(config, "TRAN_DefaultCycles", out string defaultCycles);
            Utils.GetParamValue(config, "TRAN_DefaultPointsPerCycle", out string defaultPointsPerCycle);
            // The flag is inverted: when TRAN_AlwaysSetDefaults is false the explicit step and
            // stop times are used, and when it is true the command becomes "period" followed by
            // cycles and points per cycle, e.g. ".tran period 5 100".
            var setDefault = !Utils.StringToBool(alwaysSetDefaults);

            var cmd =
                ".tran " + (setDefault ? $"{stepTime} {stopTime}" : $"period {defaultCycles} {defaultPointsPerCycle}");
            AddAdvancedAnalyzesToDescription(ref cmd,config, additionalAnalyzes);
            return cmd;
        }

        private string GetAcDefaultDescription(string config)
        {
            var additionalAnalyzes = new List<string>();
            if (Utils.AnalysisEnabled(config, "Noise_Analysis"))
            {
                additionalAnalyzes.Add("Noise");
            }

            Utils.GetParamValue(config, "AC_SweepType", out string sweepType);
            Utils.GetParamValue(config, "AC_TestPoints", out string testPoints);
            Utils.GetParamValue(config, "AC_StartFrequency", out string startFrequency);
            Utils.GetParamValue(config, "AC_StopFrequency", out string stopFrequency);

            // The sweep type is lower-cased null-safely, e.g. sweep type "Decade" with 100 points
            // from 1 to 1meg gives ".ac decade 100 1 1meg".
            var cmd = ".ac " +
                      $"{sweepType?.ToLower()} {testPoints} {startFrequency} {stopFrequency}";
            AddAdvancedAnalyzesToDescription(ref cmd,config,additionalAnalyzes);
            return cmd;
        }

        /// <summary>
        /// Mutates the passed list by appending sweep names, then adds " [a, b]" only when the
        /// combined list is non-empty.
        /// </summary>
        private void AddAdvancedAnalyzesToDescription(ref string description,string config,List<string> advancedAnalyzes)
        {
            var sweepList = GetSweepListFromConfig(config);
            advancedAnalyzes.AddRange(sweepList);

            if (advancedAnalyzes.Any())
            {
                description += $" [{string.Join(", ", advancedAnalyzes)}]";
            }
        }

        /// <summary>
        /// The order is fixed as Temp, Sweep, MC, so a transient with Fourier and Monte Carlo
        /// enabled reads ".tran ... [Fourier, MC]".
        /// </summary>
        private List<string> GetSweepListFromConfig(string config)
        {
            var sweepList = new List<string>();

            if (Utils.AnalysisEnabled(config, "TempSweep_Analysis"))
            {
                sweepList.Add("Temp");
            }

            if (Utils.AnalysisEnabled(config, "ParamSweep_Analysis"))
            {
                sweepList.Add("Sweep");
            }

            if (Utils.AnalysisEnabled(config, "MonteCarlo_Analysis"))
            {
                sweepList.Add("MC");
            }

            return sweepList;
        }
    }
}
