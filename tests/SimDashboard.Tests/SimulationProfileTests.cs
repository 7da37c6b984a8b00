/*
 * Checks that adding a profile sends one command to the SIM module, which is stubbed to create the
 * profile and make it active. The stubbed client is installed globally and removed in a finally
 * block. Adding "FAST" after "Fast" is expected to change nothing, so names are matched without
 * regard to case. The active profile's config must gain its SimulationName after its existing
 * settings.
 */
using System.Collections.Generic;
using System.Text;
using BrivoMex.Common.DocumentViews.Models.Profiles;
using Interop;
using Rt_AdvSim;
using RT_ClientServerInterface;
using Xunit;

namespace SimDashboard.Tests
{
    public class SimulationProfileTests
    {
        [Fact]
        public void AddedProfileBecomesActiveWithItsNameInItsConfigAndIsNotAddedTwice()
        {
            var profiles = new List<ISimProfile>();
            var commands = new List<string>();
            var manager = HostObject.Create<ISimProfileManager>();
            HostObject.Answer(manager, "GetProfileCount", args => profiles.Count);
            HostObject.Answer(manager, "GetProfile", args => profiles[(int)args[0]]);
            // The most recently added profile counts as the active one.
            HostObject.Answer(manager, "GetActiveProfile", args => profiles.Count > 0 ? profiles[profiles.Count - 1] : null);
            // The extra type lets the stub also be cast to ISimSupportServerModule.
            var simServer = HostObject.Create<IServerModule>(typeof(ISimSupportServerModule));
            HostObject.Answer(simServer, "GetSimProfileManager", manager);
            var client = HostObject.Create<DXP.IClient>(typeof(IProcessLauncher));
            HostObject.Answer(client, "GetServerModuleByName", args => (string)args[0] == "SIM" ? simServer : null);
            // The SIM module adds a profile of the given name and makes it the active one.
            HostObject.Answer(client, "SendMessage", args =>
            {
                var parameters = args[1].ToString();
                commands.Add(args[0] + ":" + parameters);
                if (parameters.StartsWith("Action=AddNewProfileCombo"))
                {
                    var profile = HostObject.Create<ISimProfile>();
                    // The name is what follows "_Value_=", eight characters long, so
                    // "Action=AddNewProfileCombo|_Value_=Fast" gives "Fast".
                    HostObject.Answer(profile, "GetProfileName", parameters.Substring(parameters.IndexOf("_Value_=") + 8));
                    // A starting config of its own lets the test see SimulationName appended after
                    // it.
                    profile.SetConfigParameters("TRAN_Analysis=True");
                    profiles.Add(profile);
                }
                return null;
            });
            // Global state; it is reset in the finally block so later tests don't see this stub.
            DXP.GlobalVars.Client = client;
            try
            {
                SimulationProfileManager.AddProfile("Fast");
                SimulationProfileManager.AddProfile("FAST");

                Assert.Single(SimulationProfileManager.Profiles);
                Assert.Equal("Fast", SimulationProfileManager.ActiveProfile.Name);
                Assert.Equal("TRAN_Analysis=True|SimulationName=Fast", SimulationProfileManager.ActiveProfile.Config);
                // Exactly one command must be sent, in module:process:parameters form.
                Assert.Single(commands, "SIM:SimulationProfile:Action=AddNewProfileCombo|_Value_=Fast");
            }
            finally
            {
                DXP.GlobalVars.Client = null;
            }
        }
    }
}
