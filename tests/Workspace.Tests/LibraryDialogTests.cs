/*
 * Exercises the library dialog's view model against a plugin host whose objects are scripted with
 * HostObject.Answer, so each host call returns a fixed value or runs a lambda the test controls.
 * The constructor wires up the options manager, the AFS manager and the enterprise vault. Saved
 * options are read from savedLocation, and every written string is collected in saved. Each test
 * overrides the answers it needs before opening the dialog. OpenWhenListed holds the manager's
 * loaded flag back until its handler is attached, so the server listing can be awaited without
 * racing the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Host;
using Interop;
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;
using Melnotro.WSM.Dialogs.LibraryDialog.ViewModels;
using RT_ClientServerInterface;
using Rt_EDMS;
using Xunit;

namespace Workspace.Tests
{
    public class LibraryDialogTests
    {
        /// <summary>
        /// xUnit constructs this class anew for every test, so each test gets fresh host, manager
        /// and vault objects and answers set in one test never reach another.
        /// </summary>
        private readonly PluginHost host = new PluginHost();
        private readonly IEDMS_AFSManager afs = HostObject.Create<IEDMS_AFSManager>();
        private readonly IEDMS_Vault vault = HostObject.Create<IEDMS_Vault>();
        /// <summary>
        /// Holds the third argument of every WriteString call in call order; tests read the last
        /// entry as the location most recently saved.
        /// </summary>
        private readonly List<string> saved = new List<string>();
        /// <summary>
        /// Returned by every ReadString call. The lambda reads this field at call time, so a test
        /// that changes it before opening the dialog changes what the dialog reads.
        /// </summary>
        private string savedLocation = "Workspace";

        public LibraryDialogTests()
        {
            var options = host.Client.GetOptionsManager();
            var reader = HostObject.Create<IOptionsReader>();
            HostObject.Answer(reader, "ReadString", args => savedLocation);
            var writer = HostObject.Create<IOptionsWriter>();
            HostObject.Answer(writer, "WriteString", args => { saved.Add((string)args[2]); return null; });
            HostObject.Answer(options, "GetOptionsReader", reader);
            HostObject.Answer(options, "GetOptionsWriter", writer);
            HostObject.Answer(host.Client, "GetAFSManager", afs);
            HostObject.Answer(host.Client.GetDXPServerManager(), "GetEnterpriseVault", vault);
            // Defaults to no workspaces; a test that needs some answers GetWorkspaces again, and
            // the later answer is the one the dialog sees.
            HostObject.Answer(afs, "GetWorkspaces", List());
        }

        /// <summary>
        /// GetCount answers the number of items, and GetItem indexes the array with its first
        /// argument. For example, List(team) counts 1 and GetItem(0) returns team; an index past
        /// the end throws IndexOutOfRangeException.
        /// </summary>
        private static IEDMS_ObjectList List(params object[] items)
        {
            var list = HostObject.Create<IEDMS_UserWorkspaceInfoList>();
            HostObject.Answer(list, "GetCount", items.Length);
            HostObject.Answer(list, "GetItem", args => items[(int)args[0]]);
            return list;
        }

        /// <summary>
        /// The dialog lists the servers in the background, as the host's manager has them loaded, and
        /// then picks a library type. It is made off the test's thread, whose context would hold the
        /// listing back while the test waits.
        /// </summary>
        private LibraryDialogViewModel OpenWhenListed(int servers)
        {
            var loaded = new ManualResetEventSlim();
            var listed = new ManualResetEventSlim();
            // The loaded check blocks for up to 5000 ms until loaded is set and reports whether it
            // was, so the background listing cannot finish before the handler below exists.
            HostObject.Answer(afs, "GetIsWorkspacesLoaded", args => loaded.Wait(5000));
            var dialog = Task.Run(() => new LibraryDialogViewModel()).Result;
            dialog.ServerLoginViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "AvailableWorkSpaces")
                    listed.Set();
            };
            // Released only after subscribing; releasing it earlier could raise
            // AvailableWorkSpaces before the handler is attached, and listed would then time out.
            loaded.Set();
            Assert.True(listed.Wait(5000));
            Assert.Equal(servers, dialog.ServerLoginViewModel.AvailableWorkSpaces.Count);
            return dialog;
        }

        [Fact]
        public void WorkspacesNotReadyAtTheFirstTryAreListedAfterARetry()
        {
            var team = HostObject.Create<IEDMS_UserWorkspaceInfo>();
            HostObject.Answer(team, "GetName", "Team");
            HostObject.Answer(afs, "GetWorkspaces", List(team));
            HostObject.Answer(afs, "GetOnPremServers", List());
            int tries = 0;
            // The first two calls get false and the third and later get true (counter 1 and 2 are
            // not above 2; counter 3 is). Interlocked keeps the count exact if calls come from
            // more than one thread.
            HostObject.Answer(afs, "GetIsWorkspacesLoaded", args => Interlocked.Increment(ref tries) > 2);

            var login = Task.Run(() => new LibraryDialogViewModel()).Result.ServerLoginViewModel;

            // Polls because no handler is attached here; the list fills only after the third
            // loaded check answers true.
            Assert.True(SpinWait.SpinUntil(() => login.AvailableWorkSpaces.Count == 1, 5000));
            Assert.Equal("Team", login.FirstServer.WorkspaceName);
            // Exactly three checks shows the dialog stops asking once the manager reports loaded.
            Assert.Equal(3, tries);
        }

        [Fact]
        public void OnlyOnSiteServersListedSelectsTheServerLibraryAndSavesIt()
        {
            var plant = HostObject.Create<IEDMS_Vault>();
            HostObject.Answer(plant, "GetHRID", "Plant");
            // One on-site server, alongside the default empty workspace list.
            HostObject.Answer(afs, "GetOnPremServers", List(plant));

            LibraryDialogViewModel dialog = OpenWhenListed(1);

            Assert.Equal(LocationType.OnPremServer, dialog.CurrentLibraryType.LocationType);
            Assert.Equal(new[] { true, false }, dialog.LibraryTypes.Take(2).Select(t => t.Visible));
            // The chosen location is written back through the options writer.
            Assert.Equal("OnPremServer", saved.Last());
            Assert.False(dialog.CreateCommand.CanExecute(null));
        }

        [Fact]
        public void SavedDatabaseChoiceIsKeptWhateverServersAreListed()
        {
            // The location read at start-up is Database here. It must win over the server-based
            // choice the previous test shows for the same single listed server.
            savedLocation = "Database";
            HostObject.Answer(afs, "GetOnPremServers", List(vault));

            LibraryDialogViewModel dialog = OpenWhenListed(1);

            Assert.Equal(LocationType.Database, dialog.CurrentLibraryType.LocationType);
        }

        [Fact]
        public void ComponentTemplatesOnAWorkspaceNeedALicenceAboveStandard()
        {
            HostObject.Answer(afs, "GetOnPremServers", List());
            // With IsWorkspace true, the template command consults the user details that the vault
            // returns.
            HostObject.Answer(afs, "IsWorkspace", true);
            var licence = HostObject.Create<IEDMS_UserDetails>();
            var allowed = new HashSet<string>();
            // A feature is allowed only if its name is in allowed. The lambda reads the set on
            // each call, so adding to it later changes the command's answer without reopening the
            // dialog.
            HostObject.Answer(licence, "IsSuffixedFeatureAllowed", args => allowed.Contains((string)args[0]));
            HostObject.Answer(vault, "GetUserDetails", licence);
            var login = OpenWhenListed(0).ServerLoginViewModel;

            Assert.False(login.CreateComponentTemplateCommand.CanExecute(null));
            allowed.Add("Melnotro_AFS_ShowLabel_NEXUS");
            Assert.True(login.CreateComponentTemplateCommand.CanExecute(null));

            // On a server on the site, templates need no licence tier.
            allowed.Clear();
            HostObject.Answer(afs, "IsWorkspace", false);
            Assert.True(login.CreateComponentTemplateCommand.CanExecute(null));
        }
    }
}
