/*
 * Stores the dashboard's settings as named parameters inside the config string of the active
 * simulation profile. Each Set helper reads or writes its own parameters in that string, and
 * ParamSaveLoadType chooses load, save or load-profile. Loads change the model in place and
 * refresh the view. Saves write the string back to the profile and then persist all profiles,
 * unless told not to. Every method needs AnalysisViewModel with a SimulationModel and returns
 * early without one; only the profile refresh still runs.
 */
using System;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;
using BrivoMex.Common.DocumentViews.Models.Config;
using BrivoMex.Common.DocumentViews.Models.Profiles;
using BrivoMex.Common.DocumentViews.Repositories;
using BrivoMex.Common.DocumentViews.ViewModels;
using BrivoMex.Common.DocumentViews.ViewModels.Analysis;
using DXP;
using Utils = BrivoMex.Common.DocumentViews.Models.Config.Utils;

namespace BrivoMex.Common.DocumentViews.Models
{
    /// <summary>
    /// Keeps the dashboard's settings in the active simulation profile's config: the data source,
    /// the four analyses and the advanced settings. The profiles are written to the project only on
    /// an edit, not on a refresh.
    /// </summary>
    public class SimulationDashboardConfigManager
    {
        /// <summary>
        /// Key of the data-source parameter in the profile's config string.
        /// </summary>
        private const string ParamDataSource = "DashboardDataSource";

        public SimulationDashboardConfigManager(IRepository repository, ServerDocumentReference documentReference)
        {
        }

        public SimulationDashboardViewModel DashboardViewModel { get; set; }
        public AdvancedSettingsModel AdvancedSettings { get; set; }
        public AnalysisViewModel AnalysisViewModel { get; set; }

        /// <summary>
        /// The model is reached through AnalysisViewModel, so that view model must be assigned
        /// before any load or save.
        /// </summary>
        private SimulationModel SimulationModel => AnalysisViewModel?.SimulationModel;

        public void LoadConfig()
        {
            // Profiles are reloaded first, so the active profile read next is current.
            SimulationProfileManager.UpdateProfiles();
            UpdateConfig();
        }

        /// <summary>
        /// Reads the active profile's config into the model and refreshes the analysis step.
        /// </summary>
        public void UpdateConfig()
        {
            var profile = SimulationProfileManager.ActiveProfile;
            if (profile == null || SimulationModel == null)
            {
                return;
            }

            // A null config is read as empty, so every lookup finds nothing and the model keeps
            // its values.
            var config = profile.Config ?? string.Empty;
            // A missing value, or one that isn't a DataSource name, leaves CurrentDataSource as it
            // was.
            if (Utils.GetParamValue(config, ParamDataSource, out string dataSource) && Enum.TryParse(dataSource, out DataSource value))
            {
                SimulationModel.CurrentDataSource = value;
            }
            // Any change Apply makes to the local string while loading is not written back to the
            // profile.
            Apply(ref config, ParamSaveLoadType.Load);
            AnalysisViewModel.Refresh();
        }

        public void SaveDataSource(bool suppressConfigFileCreation)
        {
            var profile = SimulationProfileManager.ActiveProfile;
            if (profile == null || SimulationModel == null)
            {
                return;
            }

            var config = profile.Config ?? string.Empty;
            // Only the data-source key is written; the other settings in the string are kept as
            // they were.
            Utils.SetParamValue(ref config, ParamDataSource, SimulationModel.CurrentDataSource.ToString());
            profile.Config = config;
            Store(suppressConfigFileCreation);
        }

        public void SaveConfig(bool suppressConfigFileCreation)
        {
            var profile = SimulationProfileManager.ActiveProfile;
            if (profile == null || SimulationModel == null)
            {
                return;
            }

            var config = profile.Config ?? string.Empty;
            Apply(ref config, ParamSaveLoadType.Save);
            profile.Config = config;
            Store(suppressConfigFileCreation);
        }

        /// <summary>
        /// Another document may belong to another project, with its own profiles.
        /// </summary>
        public void UpdateDocumentList()
        {
            SimulationProfileManager.UpdateProfiles();
        }

        /// <summary>
        /// Takes the settings of the profile a result ran with and makes them the dashboard's.
        /// </summary>
        public void LoadResult(string resultName)
        {
            SimulationProfileManager.UpdateProfiles();
            // The first profile whose name matches the result name, ignoring case, is used.
            var profile = SimulationProfileManager.Profiles.Find(x => string.Equals(x.Name, resultName, StringComparison.OrdinalIgnoreCase));
            if (profile == null || SimulationModel == null)
            {
                return;
            }

            var config = profile.Config ?? string.Empty;
            Apply(ref config, ParamSaveLoadType.LoadProfile);
            AnalysisViewModel.Refresh();
            // The loaded settings are saved into the active profile and always persisted, so they
            // become the dashboard's own from then on.
            SaveConfig(false);
        }

        /// <summary>
        /// The config string goes through the helpers in this order, first the four analyses and
        /// then the advanced groups, each reading or editing it in turn.
        /// </summary>
        private void Apply(ref string config, ParamSaveLoadType saveLoadType)
        {
            var setup = SimulationModel.AnalysisSetupStep;
            AnalysisConfig.SetOp(ref config, setup.OperationPoint, saveLoadType);
            AnalysisConfig.SetDc(ref config, setup.DcSweep, saveLoadType);
            AnalysisConfig.SetAc(ref config, setup.AcSweep, saveLoadType);
            AnalysisConfig.SetTran(ref config, setup.Transient, saveLoadType);

            // Without advanced settings their keys are neither read nor written, so existing
            // values stay in the config.
            if (AdvancedSettings != null)
            {
                SpiceOptionsConfig.SetOptions(ref config, AdvancedSettings, saveLoadType);
                GlobalParametersConfig.SetGlobalParameters(ref config, AdvancedSettings, saveLoadType);
                SweepConfig.SetTempSweep(ref config, AdvancedSettings, saveLoadType);
                SweepConfig.SetParamSweep(ref config, AdvancedSettings, saveLoadType);
                SweepConfig.SetMonteCarlo(ref config, AdvancedSettings, saveLoadType);
                SweepConfig.SetSensitivity(ref config, AdvancedSettings, saveLoadType);
            }
        }

        /// <summary>
        /// Passing true keeps profile edits in memory only, without writing the profiles to the
        /// project.
        /// </summary>
        private static void Store(bool suppressConfigFileCreation)
        {
            if (!suppressConfigFileCreation)
            {
                SimulationProfileManager.SaveProfiles();
            }
        }
    }
}
