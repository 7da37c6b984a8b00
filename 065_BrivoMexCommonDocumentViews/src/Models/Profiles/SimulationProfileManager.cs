/*
 * Keeps a shared list of simulation profiles in step with the simulation-profile module. Every
 * operation sends a command string to that module through the message router along with the
 * current view. Adding and removing then rebuild the list from the profile manager, so Profiles is
 * only as current as the last UpdateProfiles call.
 */
using BrivoMex.Common.DocumentViews.Helpers;
using System.Collections.Generic;

namespace BrivoMex.Common.DocumentViews.Models.Profiles
{
    using Models.Config;

    public static class SimulationProfileManager
    {
        private const string ProcessSimulationProfile = "SIM:SimulationProfile";
        private const string ActionAddNewProfile = "Action=AddNewProfileCombo";
        private const string ActionRemoveProfile = "Action=RemoveProfile";
        private const string ActionSaveAllProfiles = "Action=SaveToProject";
        private const string ActionEmpty = "";
        private const string Value = "_Value_";

        static SimulationProfileManager()
        {
            Profiles = new List<SimulationProfile>();
        }

        public static List<SimulationProfile> Profiles { get; }

        /// <summary>
        /// Recomputed on each access by finding the cached entry whose profile equals the manager's
        /// active profile; null if none matches, e.g. before UpdateProfiles has run.
        /// </summary>
        public static SimulationProfile ActiveProfile =>
            Profiles.Find(x => x.Profile == SimSupportImports.SimProfileManager?.GetActiveProfile());

        public static void AddProfile(string name)
        {
            UpdateProfiles();
            // Names are compared ignoring case, so adding "Tran" when "TRAN" exists does nothing.
            if (Profiles.Exists(x =>
                string.Equals(x?.Name, name, System.StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }

            // For name "Test" the command is "Action=AddNewProfileCombo|_Value_=Test".
            DXP.Utils.MessageRouterSendCommandToModule(
                ProcessSimulationProfile,
                $"{ActionAddNewProfile}|{Value}={name}",
                DXP.GlobalVars.Client?.GetCurrentView());
            UpdateProfiles();

            if (ActiveProfile == null)
                return;

            // The active profile's config gets a SimulationName parameter set to that profile's
            // own name.
            var config = ActiveProfile.Config;
            Utils.SetParamValue(ref config, "SimulationName", ActiveProfile.Name);
            ActiveProfile.Config = config;
        }

        public static void RemoveProfile(string name)
        {
            DXP.Utils.MessageRouterSendCommandToModule(
                ProcessSimulationProfile,
                $"{ActionRemoveProfile}|{Value}={name}",
                DXP.GlobalVars.Client?.GetCurrentView());
            UpdateProfiles();
        }

        public static void UpdateProfiles()
        {
            DXP.Utils.MessageRouterSendCommandToModule(
                ProcessSimulationProfile,
                ActionEmpty,
                DXP.GlobalVars.Client?.GetCurrentView());
            // The list is cleared and rebuilt with fresh wrappers, so wrappers held from an
            // earlier call are not updated; a missing manager leaves the list empty.
            Profiles.Clear();
            
            var count = SimSupportImports.SimProfileManager?.GetProfileCount() ?? 0;
            for (var i = 0; i < count; i++)
            {
                var profile = new SimulationProfile(SimSupportImports.SimProfileManager?.GetProfile(i));
                Profiles.Add(profile);
            }
        }

        public static void SaveProfiles()
        {
            DXP.Utils.MessageRouterSendCommandToModule(
                ProcessSimulationProfile,
                ActionSaveAllProfiles,
                DXP.GlobalVars.Client?.GetCurrentView());
        }
    }
}
