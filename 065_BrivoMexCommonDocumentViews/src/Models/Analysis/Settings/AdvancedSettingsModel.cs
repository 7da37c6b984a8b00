/*
 * Holds every setting beyond the analyses and copies them into another model. Scalars and
 * DefValueString references are assigned directly. Get-only lists are cleared and refilled with
 * the same items, while NsxGlobalParameters gets a new list. The option, tolerance and group lists
 * start empty here and are filled by AnalysisModelsConstructor.CreateAdvancedSettingsModel.
 */
using System.Collections.Generic;

namespace BrivoMex.Common.DocumentViews.Models.Analysis.Settings
{
    /// <summary>
    /// The settings beyond the analyses: the reference net, simulator options, global parameters,
    /// and the temperature sweep, parameter sweep, Monte Carlo and sensitivity runs.
    /// </summary>
    public class AdvancedSettingsModel
    {
        public DefValueString SpiceRefNetName { get; set; } = new DefValueString(string.Empty, "GND");
        public List<SpiceOption> SpiceOptions { get; } = new List<SpiceOption>();
        public IntegrationMethodType IntegrationMethod { get; set; }
        public List<GlobalParameter> GlobalParameters { get; } = new List<GlobalParameter>();

        public bool TempSweep { get; set; }
        public DefValueString StartTemperature { get; set; } = new DefValueString(string.Empty, "0");
        public DefValueString StopTemperature { get; set; } = new DefValueString(string.Empty, "100");
        public DefValueString StepTemperature { get; set; } = new DefValueString(string.Empty, "10");

        public bool Sweep { get; set; }
        public List<SweepParameter> Parameters { get; } = new List<SweepParameter>();

        public bool MonteCarlo { get; set; }
        public MonteCarloDistributionType Distribution { get; set; }
        public List<ToleranceParameter> Tolerances { get; } = new List<ToleranceParameter>();
        /// <summary>
        /// Ten Monte Carlo runs by default; Seed starts at 0.
        /// </summary>
        public int NumberOfRuns { get; set; } = 10;
        public int Seed { get; set; }

        public bool Sensitivity { get; set; }
        public bool SensitivityGroupDeviationsEnabled { get; set; }
        public List<SensitivityGroup> SensitivityGroups { get; } = new List<SensitivityGroup>();
        public bool SensitivityCustomDeviationsEnabled { get; set; }
        public List<SensitivityParameter> SensitivityParameters { get; } = new List<SensitivityParameter>();

        /// <summary>
        /// The names that sweeps and sensitivity can take: Temp, global parameters and designators.
        /// </summary>
        public List<string> AvailableParameters { get; } = new List<string>();

        /// <summary>
        /// The global parameters of the design's NSX blocks.
        /// </summary>
        public List<GlobalParameter> NsxGlobalParameters { get; set; } = new List<GlobalParameter>();

        /// <summary>
        /// Copies every setting into the target; list items are shared, not cloned.
        /// </summary>
        public void CopyTo(AdvancedSettingsModel target)
        {
            // DefValueString values are assigned by reference, so after the copy both models hold
            // the same objects for the reference net and the temperatures.
            target.SpiceRefNetName = SpiceRefNetName;
            target.IntegrationMethod = IntegrationMethod;
            target.TempSweep = TempSweep;
            target.StartTemperature = StartTemperature;
            target.StopTemperature = StopTemperature;
            target.StepTemperature = StepTemperature;
            target.Sweep = Sweep;
            target.MonteCarlo = MonteCarlo;
            target.Distribution = Distribution;
            target.NumberOfRuns = NumberOfRuns;
            target.Seed = Seed;
            target.Sensitivity = Sensitivity;
            target.SensitivityGroupDeviationsEnabled = SensitivityGroupDeviationsEnabled;
            target.SensitivityCustomDeviationsEnabled = SensitivityCustomDeviationsEnabled;
            // A new list, so adding to or removing from the target's NSX parameters leaves the
            // source's list as it is. The GlobalParameter items are still shared.
            target.NsxGlobalParameters = new List<GlobalParameter>(NsxGlobalParameters);
            // These lists are get-only, so the target keeps its own list objects and only their
            // contents change.
            Replace(target.SpiceOptions, SpiceOptions);
            Replace(target.GlobalParameters, GlobalParameters);
            Replace(target.Parameters, Parameters);
            Replace(target.Tolerances, Tolerances);
            Replace(target.SensitivityGroups, SensitivityGroups);
            Replace(target.SensitivityParameters, SensitivityParameters);
            Replace(target.AvailableParameters, AvailableParameters);
        }

        /// <summary>
        /// Clears before adding, so the target ends with exactly the source's items in order.
        /// Passing the same list as both arguments leaves it empty, so CopyTo expects a target
        /// other than this model.
        /// </summary>
        private static void Replace<T>(List<T> target, List<T> source)
        {
            target.Clear();
            target.AddRange(source);
        }
    }
}
