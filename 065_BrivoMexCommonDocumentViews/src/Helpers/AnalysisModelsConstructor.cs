/*
 * Builds new analysis and advanced-settings models with their starting values. The advanced model
 * gets one simulator option per entry of a fixed table, one tolerance per ToleranceParameterType
 * member and one sensitivity group per SensitivityGroupType member. Adding an enum member
 * therefore adds an entry with no other change.
 */
using BrivoMex.Common.DocumentViews.Models;
using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;

namespace BrivoMex.Common.DocumentViews.Helpers
{
    /// <summary>
    /// Makes the analysis settings with their defaults: the simulator options, the device
    /// groups of the Monte Carlo and sensitivity runs.
    /// </summary>
    public static class AnalysisModelsConstructor
    {
        /// <summary>
        /// Shared by every model made here. NOOPITER's default is a bool, which makes
        /// SpiceOptionsConfig load it back as a bool, while the other options stay strings.
        /// </summary>
        private static readonly SpiceOptionInfo[] SpiceOptionInfos =
        {
            new SpiceOptionInfo("ABSTOL", "1e-12"),
            new SpiceOptionInfo("RELTOL", "0.001"),
            new SpiceOptionInfo("VNTOL", "1e-6"),
            new SpiceOptionInfo("GMIN", "1e-12"),
            new SpiceOptionInfo("ITL1", "100"),
            new SpiceOptionInfo("ITL4", "10"),
            new SpiceOptionInfo("TEMP", "27"),
            new SpiceOptionInfo("TNOM", "27"),
            new SpiceOptionInfo("NOOPITER", false),
        };

        public static AnalysisSetupModel CreateAnalysisSetupModel()
        {
            return new AnalysisSetupModel();
        }

        public static AdvancedSettingsModel CreateAdvancedSettingsModel()
        {
            var model = new AdvancedSettingsModel();
            foreach (var info in SpiceOptionInfos)
            {
                model.SpiceOptions.Add(new SpiceOption(info));
            }
            foreach (ToleranceParameterType type in System.Enum.GetValues(typeof(ToleranceParameterType)))
            {
                // Every tolerance starts with the value 10.
                model.Tolerances.Add(new ToleranceParameter(type, 10));
            }
            foreach (SensitivityGroupType type in System.Enum.GetValues(typeof(SensitivityGroupType)))
            {
                // Each group's deviation is built from an empty string and "1%".
                model.SensitivityGroups.Add(new SensitivityGroup(type, new DefValueString(string.Empty, "1%")));
            }
            return model;
        }
    }
}
