/*
 * Saves or loads the sweep, Monte Carlo and sensitivity settings, in the direction chosen by
 * saveLoadType. Fixed settings use one key each, and tolerances and sensitivity groups are keyed
 * by their enum member's name. Swept and sensitivity parameters are numbered lists: on save their
 * old keys are removed, and on load their length is rebuilt, before the shared loop reads or
 * writes each item. Each key is passed with the current value and a setter, so one call serves
 * both directions.
 */
using System.Collections.Generic;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;

namespace BrivoMex.Common.DocumentViews.Models.Config
{
    /// <summary>
    /// Maps the temperature sweep, parameter sweep, Monte Carlo and sensitivity settings to and
    /// from the config text, as AnalysisConfig does for the analyses.
    /// </summary>
    public static class SweepConfig
    {
        public static void SetTempSweep(ref string config, AdvancedSettingsModel model, ParamSaveLoadType saveLoadType)
        {
            Utils.GetOrSetParam(ref config, "TempSweep_Analysis", model.TempSweep, x => model.TempSweep = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TempSweep_Start", model.StartTemperature, x => model.StartTemperature = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TempSweep_Stop", model.StopTemperature, x => model.StopTemperature = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TempSweep_Step", model.StepTemperature, x => model.StepTemperature = x, saveLoadType);
        }

        /// <summary>
        /// The parameters are numbered from 0; on load the list ends at the first index without
        /// a name key, and on save the old numbered keys are removed first.
        /// </summary>
        public static void SetParamSweep(ref string config, AdvancedSettingsModel model, ParamSaveLoadType saveLoadType)
        {
            // The on/off flag is kept apart from the numbered list and is not removed on save.
            Utils.GetOrSetParam(ref config, "ParamSweep_Analysis", model.Sweep, x => model.Sweep = x, saveLoadType);
            if (saveLoadType == ParamSaveLoadType.Save)
            {
                // Removes every numbered key set from index 0 up to the first missing name key.
                // With Name0 to Name4 stored and three parameters in the model, all five sets go
                // and only 0 to 2 are written back, so the next load counts three.
                for (int i = 0; Utils.RemoveParam(ref config, "ParamSweep_Name" + i); i++)
                {
                    // The other keys of an index are removed only when its name key existed.
                    foreach (var key in new[] { "Enabled", "Type", "Start", "Stop", "Step", "Values", "Relative" })
                    {
                        Utils.RemoveParam(ref config, "ParamSweep_" + key + i);
                    }
                }
            }
            else
            {
                model.Parameters.Clear();
                // Counts consecutive name keys from 0. With Name0, Name1 and Name3 stored, two
                // parameters are made and index 3 is never read.
                for (int i = 0; Utils.ParamExists(config, "ParamSweep_Name" + i); i++)
                {
                    model.Parameters.Add(new SweepParameter());
                }
            }
            for (int i = 0; i < model.Parameters.Count; i++)
            {
                // The setters capture this item, not the index i, which the for loop shares across
                // iterations.
                var parameter = model.Parameters[i];
                Utils.GetOrSetParam(ref config, "ParamSweep_Enabled" + i, parameter.Enabled, x => parameter.Enabled = x, saveLoadType);
                Utils.GetOrSetParam(ref config, "ParamSweep_Name" + i, parameter.Name, x => parameter.Name = x, saveLoadType);
                // Saved as the enum name; unknown text loads as LinearStep.
                Utils.GetOrSetParam(ref config, "ParamSweep_Type" + i, parameter.Type.ToString(),
                    x => parameter.Type = Utils.GetEnumValueFromString(x, SweepType.LinearStep, t => t.ToString()), saveLoadType);
                Utils.GetOrSetParam(ref config, "ParamSweep_Start" + i, parameter.From, x => parameter.From = x, saveLoadType);
                Utils.GetOrSetParam(ref config, "ParamSweep_Stop" + i, parameter.To, x => parameter.To = x, saveLoadType);
                Utils.GetOrSetParam(ref config, "ParamSweep_Step" + i, parameter.Step, x => parameter.Step = x, saveLoadType);
                Utils.GetOrSetParam(ref config, "ParamSweep_Values" + i, parameter.Values, x => parameter.Values = x, saveLoadType);
                Utils.GetOrSetParam(ref config, "ParamSweep_Relative" + i, parameter.Relative, x => parameter.Relative = x, saveLoadType);
            }
        }

        public static void SetMonteCarlo(ref string config, AdvancedSettingsModel model, ParamSaveLoadType saveLoadType)
        {
            Utils.GetOrSetParam(ref config, "MonteCarlo_Analysis", model.MonteCarlo, x => model.MonteCarlo = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "MonteCarlo_Runs", model.NumberOfRuns, x => model.NumberOfRuns = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "MonteCarlo_Seed", model.Seed, x => model.Seed = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "MonteCarlo_Distribution", model.Distribution.ToString(),
                x => model.Distribution = Utils.GetEnumValueFromString(x, MonteCarloDistributionType.Uniform, t => t.ToString()), saveLoadType);
            // Only tolerances already in the model are read or written. Load neither adds nor
            // removes them, so the set comes from CreateAdvancedSettingsModel.
            foreach (var tolerance in model.Tolerances)
            {
                var item = tolerance;
                // Keys come from the enum member name, for example "MonteCarlo_" plus the name
                // plus "Enabled". Renaming a member leaves saved entries under the old name
                // unread.
                Utils.GetOrSetParam(ref config, "MonteCarlo_" + item.Type + "Enabled", item.Enabled, x => item.Enabled = x, saveLoadType);
                Utils.GetOrSetParam(ref config, "MonteCarlo_" + item.Type + "Tolerance", item.Value, x => item.Value = x, saveLoadType);
            }
        }

        public static void SetSensitivity(ref string config, AdvancedSettingsModel model, ParamSaveLoadType saveLoadType)
        {
            Utils.GetOrSetParam(ref config, "Sensitivity_Analysis", model.Sensitivity, x => model.Sensitivity = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "Sensitivity_GroupDeviations", model.SensitivityGroupDeviationsEnabled, x => model.SensitivityGroupDeviationsEnabled = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "Sensitivity_CustomDeviations", model.SensitivityCustomDeviationsEnabled, x => model.SensitivityCustomDeviationsEnabled = x, saveLoadType);
            // Groups work like tolerances: a fixed set keyed by enum member name, read or written
            // but never created here.
            foreach (var group in model.SensitivityGroups)
            {
                var item = group;
                Utils.GetOrSetParam(ref config, "Sensitivity_" + item.Type + "Enabled", item.Enabled, x => item.Enabled = x, saveLoadType);
                Utils.GetOrSetParam(ref config, "Sensitivity_" + item.Type + "Deviation", item.Deviation, x => item.Deviation = x, saveLoadType);
            }
            if (saveLoadType == ParamSaveLoadType.Save)
            {
                // Same clean-up as for swept parameters: each index with a name key also loses its
                // enabled and deviation keys.
                for (int i = 0; Utils.RemoveParam(ref config, "Sensitivity_Name" + i); i++)
                {
                    Utils.RemoveParam(ref config, "Sensitivity_Enabled" + i);
                    Utils.RemoveParam(ref config, "Sensitivity_Deviation" + i);
                }
            }
            else
            {
                model.SensitivityParameters.Clear();
                // On load the list length is the count of consecutive Sensitivity_Name keys from
                // 0.
                for (int i = 0; Utils.ParamExists(config, "Sensitivity_Name" + i); i++)
                {
                    model.SensitivityParameters.Add(new SensitivityParameter());
                }
            }
            for (int i = 0; i < model.SensitivityParameters.Count; i++)
            {
                // As above, the setters capture the item rather than i.
                var parameter = model.SensitivityParameters[i];
                Utils.GetOrSetParam(ref config, "Sensitivity_Enabled" + i, parameter.Enabled, x => parameter.Enabled = x, saveLoadType);
                Utils.GetOrSetParam(ref config, "Sensitivity_Name" + i, parameter.Name, x => parameter.Name = x, saveLoadType);
                Utils.GetOrSetParam(ref config, "Sensitivity_Deviation" + i, parameter.Deviation, x => parameter.Deviation = x, saveLoadType);
            }
        }

        /// <summary>
        /// The keyword of the sweep type in the netlist; a sweep by step size has none.
        /// </summary>
        public static string GetSweepTypeString(SweepType sweepType)
        {
            // LinearPoints, Decade and List map to the netlist keywords LIN, DEC and LIST. Every
            // other member, LinearStep included, gets an empty string.
            switch (sweepType)
            {
                case SweepType.LinearPoints:
                    return "LIN";
                case SweepType.Decade:
                    return "DEC";
                case SweepType.List:
                    return "LIST";
                default:
                    return string.Empty;
            }
        }
    }
}
