/*
 * Tests the template data-provider manager against host objects set up with HostObject.Answer. The
 * constructor points a workspace's schematic template path at a new temp folder and installs a
 * client globally. Each DataProviderManager built in a test then reads that folder for local
 * templates and asks the client's vault manager for server ones. Local tests write empty files and
 * compare sorted "Kind Name" strings. Server tests answer vault calls with lambdas that count
 * lookups or pick results by their arguments, and Dispose removes the folder after each test.
 */
using System;
using System.IO;
using System.Linq;
using Interop;
using Melnotro.Dxp.Classes;
using Melnotro.TemplateManager.DataProviders;
using RT_ClientServerInterface;
using RT_Workspace;
using Rt_EDMS;
using Xunit;

namespace ProjectDialogs.Tests
{
    public class TemplateManagerTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance keeps each test's folder apart; the "N" format gives 32 hex
        /// digits with no hyphens.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "templates-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// HostObject.Create makes an IClient whose members return only what HostObject.Answer sets
        /// up for them.
        /// </summary>
        private readonly IClient client = HostObject.Create<IClient>();

        public TemplateManagerTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "Boards"));
            var workspace = HostObject.Create<IWorkspace>();
            // The test expects the manager to read local templates from this path; the Boards
            // subfolder made above lies under it.
            HostObject.Answer(workspace.DM_Preferences(), "GetTemplatePath_Sch", folder);
            HostObject.Answer(client, "GetDXPWorkspace", workspace);
            // Set last, once the workspace chain answers, since the manager reaches the template
            // path through this global client.
            DXP.GlobalVars.Client = client;
        }

        /// <summary>
        /// The recursive delete also removes the Boards subfolder and every file a test wrote.
        /// </summary>
        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// Formats each listed template as kind and name, so A4.SchDot gives "TD_Schematic A4".
        /// Sorting ordinally keeps the assertions independent of the order the manager enumerates
        /// in.
        /// </summary>
        private string[] List(DataProviderManager manager, bool forceRefresh, params TTemplateKind[] kinds) =>
            manager.GetTemplateList(TTemplateSource.eTemplateSource_Local, new TTemplateKindSet(kinds), forceRefresh)
                .GetEnumerable<ITemplateInfo>().Select(i => i.Kind() + " " + i.Name()).OrderBy(i => i, StringComparer.Ordinal).ToArray();

        [Fact]
        public void ListsLocalTemplatesOfTheKindsAskedFromTheTemplateFolder()
        {
            File.WriteAllText(Path.Combine(folder, "A4.SchDot"), "");
            // Neither Fab.OutJob nor Notes.txt is in the expected list below.
            File.WriteAllText(Path.Combine(folder, "Fab.OutJob"), "");
            File.WriteAllText(Path.Combine(folder, "Notes.txt"), "");
            File.WriteAllText(Path.Combine(folder, "Boards", "Board.PrjPCB"), "");
            File.WriteAllText(Path.Combine(folder, "Boards", "B3.SchDot"), "");

            var manager = new DataProviderManager();
            // Project templates are found in subfolders too; the other kinds only in the folder itself.
            Assert.Equal(new[] { "TD_Project Board", "TD_Schematic A4" }, List(manager, false, TTemplateKind.TD_Schematic, TTemplateKind.TD_Project));

            // The list is kept until a refresh is forced.
            File.WriteAllText(Path.Combine(folder, "A3.SchDot"), "");
            // This call asks a narrower kind set than the first one and still gets no A3, so the
            // kept list also serves a different set of kinds.
            Assert.Equal(new[] { "TD_Schematic A4" }, List(manager, false, TTemplateKind.TD_Schematic));
            // forceRefresh true rescans the folder and picks up A3.
            Assert.Equal(new[] { "TD_Schematic A3", "TD_Schematic A4" }, List(manager, true, TTemplateKind.TD_Schematic));
            // No vault manager has been answered on the client in this test, and the server source
            // then yields an empty list.
            Assert.Empty(manager.GetTemplateList(TTemplateSource.eTemplateSource_Server, new TTemplateKindSet(new[] { TTemplateKind.TD_Schematic }), false).GetEnumerable<object>());
        }

        [Fact]
        public void ServerTemplateIsLookedUpOnceForARevision()
        {
            // Counts calls to GetItemRevisionsByGUID, the only measure here of what the manager
            // remembers.
            int lookups = 0;
            var revision = HostObject.Create<IULB_ItemRevision>();
            // The test expects this content type to make the revision a schematic template, as the
            // Kind assertion shows.
            HostObject.Answer(revision, "GetContentTypeGUID", "864DA83E-1A67-4025-B131-2693EB12AAC6");
            HostObject.Answer(revision, "GetHRID", "SCHDOT-001-1");
            var revisions = HostObject.Create<IULB_ItemRevisionList>();
            HostObject.Answer(revisions, "GetCount", 1);
            HostObject.Answer(revisions, "GetItem", revision);
            var vault = HostObject.Create<IEDMS_Vault>();
            HostObject.Answer(vault, "GetVaultGUID", "V1");
            // Only "R1" gets the one-revision list; any other id gets a result with no revisions,
            // which the manager must treat as not found.
            HostObject.Answer(vault, "GetItemRevisionsByGUID", args =>
            {
                lookups++;
                var result = HostObject.Create<IULB_ItemRevisionsResult>();
                HostObject.Answer(result, "GetItemRevisions", (string)args[0] == "R1" ? revisions : null);
                return result;
            });
            var vaults = HostObject.Create<IEDMS_VaultManager>();
            // Only "V1" is installed; any other vault id resolves to null.
            HostObject.Answer(vaults, "GetInstalledVaultByGUID", args => (string)args[0] == "V1" ? vault : null);
            HostObject.Answer(client, "GetVaultManager", vaults);

            var manager = new DataProviderManager();
            ITemplateInfo template = manager.GetServerTemplate("V1", "R1");
            Assert.Equal(TTemplateKind.TD_Schematic, template.Kind());
            Assert.Equal(TTemplateSource.eTemplateSource_Server, template.Source());
            Assert.Equal("SCHDOT-001-1", template.ItemRevisionHRID());
            // Lower-case ids return the very same object without another lookup, so the cache key
            // ignores case.
            Assert.Same(template, manager.GetServerTemplate("v1", "r1"));

            // A revision that is not found is remembered as not found; a vault that is not installed is asked again.
            Assert.Null(manager.GetServerTemplate("V1", "R2"));
            Assert.Null(manager.GetServerTemplate("V1", "R2"));
            Assert.Null(manager.GetServerTemplate("V2", "R1"));
            Assert.Null(manager.GetServerTemplate("V1", ""));
            // Trace of the count. R1 makes lookup 1, and its lower-case repeat hits the cache. R2
            // makes lookup 2, and its repeat hits the remembered miss. V2 stops at the vault
            // manager, and the empty revision id never reaches the vault.
            Assert.Equal(2, lookups);
        }

        [Fact]
        public void ServerOutputJobTemplatesComeFromTheOutputJobConfiguration()
        {
            var revision = HostObject.Create<IULB_ItemRevision>();
            HostObject.Answer(revision, "GetHRID", "OUTJOB-001-1");
            var revisions = HostObject.Create<IULB_ItemRevisionList>();
            HostObject.Answer(revisions, "GetCount", 1);
            HostObject.Answer(revisions, "GetItem", revision);
            var vault = HostObject.Create<IEDMS_Vault>();
            // Each configuration item's RevisionGUID depends on the item type asked: "J1" for
            // output jobs, "S1" for anything else. Only "J1" resolves to a revision below.
            HostObject.Answer(vault, "GetConfigurationItems", args =>
            {
                var item = HostObject.Create<IEDMS_ConfigurationItem>();
                HostObject.Answer(item, "RevisionGUID", (TConfigItemType)args[0] == TConfigItemType.CFG_ItemOutputJob ? "J1" : "S1");
                return new DXP.ADInterfaces { item };
            });
            HostObject.Answer(vault, "GetItemRevisionsByGUID", args =>
            {
                var result = HostObject.Create<IULB_ItemRevisionsResult>();
                HostObject.Answer(result, "GetItemRevisions", (string)args[0] == "J1" ? revisions : null);
                return result;
            });
            var vaults = HostObject.Create<IEDMS_VaultManager>();
            // Here the server list comes from the active vault, not from a vault looked up by
            // GUID.
            HostObject.Answer(vaults, "GetActiveVault", vault);
            HostObject.Answer(client, "GetVaultManager", vaults);

            var templates = new DataProviderManager().GetTemplateList(TTemplateSource.eTemplateSource_Server, new TTemplateKindSet(new[] { TTemplateKind.TD_OutputJob }), true);
            // Exactly one template is listed: the revision reached through the output-job item.
            Assert.Equal("OUTJOB-001-1", Assert.Single(templates.GetEnumerable<ITemplateInfo>()).ItemRevisionHRID());
        }
    }
}
