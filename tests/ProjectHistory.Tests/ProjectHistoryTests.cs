/*
 * Exercises the project history plug-in through a PluginHost whose client is scripted: a vault V1
 * with session S1, a discovery service whose projects service URL is a file URI to a temporary
 * folder, and a workspace holding one project P1 on that vault. The licensed flag feeds the user's
 * suffixed-feature check, so a test can switch the licence off and reinitialize. Opening a project
 * only records its path in openedProjects. Revisions and releases are served as zip files that Zip
 * writes under the folder. Dispose clears attributes before removing the folder and every folder a
 * command extracted to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Json;
using Host;
using Interop;
using RT_ClientServerInterface;
using RT_VCSFileNames;
using RT_VcsInterfaces;
using RT_Workspace;
using Rt_EDMS;
using Xunit;

// The plug-in reaches the host through static DXP.GlobalVars, so tests that start a host run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProjectHistory.Tests
{
    public class ProjectHistoryTests : IDisposable
    {
        /// <summary>
        /// A random folder per instance, holding the project file path and the served zip files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly PluginHost host = new PluginHost();
        private readonly IEDMS_Vault vault = HostObject.Create<IEDMS_Vault>();
        private readonly IEDMS_DXPServerManager manager = HostObject.Create<IEDMS_DXPServerManager>();
        private readonly IWorkspace workspace = HostObject.Create<IWorkspace>();
        private readonly IProject project = HostObject.Create<IProject>();
        private readonly List<string> openedProjects = new List<string>();
        /// <summary>
        /// Read each time the host asks IsSuffixedFeatureAllowed, so changing it affects later
        /// initializations.
        /// </summary>
        private bool licensed = true;

        public ProjectHistoryTests()
        {
            Directory.CreateDirectory(folder);
            HostObject.Answer(vault, "GetVaultGUID", "V1");
            // Every server feature is reported as supported, so the licence flag alone decides.
            HostObject.Answer(vault, "IsFeatureSupported", args => true);
            var userDetails = HostObject.Create<IEDMS_UserDetails>();
            HostObject.Answer(userDetails, "IsSuffixedFeatureAllowed", args => licensed);
            HostObject.Answer(vault, "GetUserDetails", userDetails);
            HostObject.Answer(manager, "GetEnterpriseVault", vault);
            HostObject.Answer(manager, "GetSessionID", "S1");
            var discovery = HostObject.Create<IEDMS_DiscoveryService>();
            // Only PROJECTSUI has a discovery URL, and the history page URL is built on it.
            HostObject.Answer(discovery, "GetServiceURL", args => (string)args[0] == "PROJECTSUI" ? "http://127.0.0.1:9/projectsui" : null);
            // Projects requests resolve into the temporary folder, where Zip places P1/R1.zip and
            // releases/G5.zip.
            HostObject.Answer(discovery, "ProjectsServiceUrl", new Uri(folder).AbsoluteUri);
            HostObject.Answer(manager, "GetDiscoveryService", discovery);
            HostObject.Answer(host.Client, "GetDXPServerManager", manager);
            var portal = HostObject.Create<IDXPMelnotroPortal>();
            HostObject.Answer(portal, "LoggedIn", true);
            HostObject.Answer(host.Client, "GetDXPMelnotroPortal", portal);

            // P1 sits on vault V1 with its file inside the temporary folder, so it counts as a
            // project of the connected server.
            HostObject.Answer(project, "DM_ManagedProjectGUID", "P1");
            HostObject.Answer(project, "DM_VaultGUID", "V1");
            HostObject.Answer(project, "DM_ProjectFileName", "Board.PrjPcb");
            HostObject.Answer(project, "DM_ProjectFullPath", Path.Combine(folder, "Board.PrjPcb"));
            HostObject.Answer(workspace, "DM_ProjectCount", 1);
            HostObject.Answer(workspace, "DM_Projects", project);
            HostObject.Answer(workspace, "DM_FocusedProject", project);
            // Records the path each open request passes.
            HostObject.Answer(workspace, "Internal_DM_OpenProject", args => { openedProjects.Add((string)args[0]); return null; });
            HostObject.Answer(host.Client, "GetDXPWorkspace", workspace);
        }

        public void Dispose()
        {
            // The commands extract each download to a folder of its own, and a revision's files are read-only.
            foreach (var directory in openedProjects.Select(Path.GetDirectoryName).Append(folder))
            {
                foreach (var entry in Directory.GetFileSystemEntries(directory, "*", SearchOption.AllDirectories))
                    File.SetAttributes(entry, FileAttributes.Normal);
                Directory.Delete(directory, true);
            }
        }

        /// <summary>
        /// InitializeData reads the scripted host state, so a fresh interactor sees every answer
        /// scripted before the call.
        /// </summary>
        private X2Interactor Interactor()
        {
            var interactor = new X2Interactor();
            interactor.InitializeData();
            return interactor;
        }

        [Fact]
        public void HistoryPageIsEnabledOnlyWithTheServerFeatureAndLicence()
        {
            var interactor = Interactor();
            Assert.True(interactor.IsEnabled);
            // With the licence, the history URL carries the project id and all eight available
            // commands; the compare check ignores case.
            Assert.Equal("http://127.0.0.1:9/projectsui/historyframe?id=P1&availableCommands=ProjectHistory:OpenProjectRevision_URL;"
                + "ProjectHistory:OpenProjectCopy_URL;VersionControl:AddProject_URL;WorkspaceManager:MigrateToA365VCS_URL;WorkspaceManager:CloneProject_URL;"
                + "ProjectHistory:CompareLocalSCH_URL;ProjectHistory:CompareLocalPCB_URL;ProjectHistory:CompareLocalBOM_URL",
                interactor.GetTargetProjectInfo().ProjectHistoryUrl);
            Assert.True(interactor.IsServerSupportsCompare("pcb"));

            // Without the licence, finalizing and reinitializing disables the page and compare for
            // any case, and the command list then ends at CloneProject, so the compare commands
            // drop out.
            licensed = false;
            interactor.FinalizeData();
            interactor.InitializeData();
            Assert.False(interactor.IsEnabled);
            Assert.False(interactor.IsServerSupportsCompare("PCB"));
            Assert.EndsWith("CloneProject_URL", interactor.GetTargetProjectInfo().ProjectHistoryUrl);
        }

        [Fact]
        public void HistoryPageWithoutTheWebAppHostOpensAndCloses()
        {
            var interactor = Interactor();
            // Built with an empty string and a null as its second and third arguments.
            var viewModel = new BrowserViewModel(interactor.GetTargetProjectInfo(), "", null, interactor);

            // The model starts out loading and can be disposed without a browser host.
            Assert.True(viewModel.IsLoading);
            viewModel.Dispose();
        }

        [Fact]
        public void ProjectOfAnotherServerHasNoHistoryPage()
        {
            // Moving the project to V2 makes it foreign: it is not connected, and it is identified
            // by its full path rather than its GUID.
            HostObject.Answer(project, "DM_VaultGUID", "V2");
            var info = Interactor().GetTargetProjectInfo();

            Assert.False(info.IsConnected);
            Assert.Equal(Path.Combine(folder, "Board.PrjPcb"), info.Id);
        }

        [Fact]
        public void UrlCommandsPageIsTheServerProjectOnlyOnTheConnectedServer()
        {
            var projects = HostObject.Create<IEDMS_ProjectsService>();
            var managed = HostObject.Create<IEDMS_ManagedProject>();
            HostObject.Answer(managed, "GetHRID", "Board");
            HostObject.Answer(projects, "GetProjectByGUID", args => (string)args[0] == "P7" ? managed : null);
            HostObject.Answer(manager, "GetProjectsService", projects);
            var interactor = Interactor();

            // Vault GUIDs compare without case, so v1 matches V1; the info takes its id from the
            // server project and its file name from GetHRID.
            interactor.SetActiveServerProject("v1", "P7");
            var info = interactor.GetProjectInfo();
            Assert.Equal("P7", info.Id);
            Assert.Equal("Board", info.FileName);
            Assert.True(info.IsConnected);

            // A server project on another vault gives no info; resetting returns to the focused
            // project P1.
            interactor.SetActiveServerProject("V2", "P7");
            Assert.Null(interactor.GetProjectInfo());
            interactor.ResetActiveServerProject();
            Assert.Equal("P1", interactor.GetProjectInfo().ManagedProjectGuid);
        }

        [Fact]
        public void ProjectsServerIsFoundAmongTheWorkspacesAndLoggedInTo()
        {
            var afsManager = HostObject.Create<IEDMS_AFSManager>();
            var workspaces = HostObject.Create<IEDMS_UserWorkspaceInfoList>();
            var workspaceInfo = HostObject.Create<IEDMS_UserWorkspaceInfo>();
            HostObject.Answer(workspaceInfo, "GetName", "Team");
            HostObject.Answer(workspaceInfo, "GetSpaceSubscriptionGuid", "w9");
            HostObject.Answer(workspaceInfo, "GetHostingUrl", "https://team.example");
            HostObject.Answer(workspaces, "GetCount", 1);
            HostObject.Answer(workspaces, "Get", workspaceInfo);
            HostObject.Answer(afsManager, "GetWorkspaces", workspaces);
            HostObject.Answer(host.Client, "GetAFSManager", afsManager);

            // V1 is no workspace's subscription GUID, so there is no connection; W9 matches w9
            // across case.
            Assert.Null(Connection.WorkspaceConnectionViewModel.ForServerIfAvailable("V1"));
            var connection = Connection.WorkspaceConnectionViewModel.ForServerIfAvailable("W9");
            // Executing the command sends exactly one LoginWorkspace process call carrying the
            // workspace's name and hosting URL.
            connection.ConnectToWorkspaceCommand.Execute(null);

            Assert.Equal("Team", connection.Name);
            Assert.Single(host.Sent);
            Assert.StartsWith("EDMSInterface:LoginWorkspace(Name=Team|Url=https://team.example|", host.Sent[0]);
        }

        [Fact]
        public void OpenProjectRevisionOpensTheDownloadedRevisionReadOnly()
        {
            // P1/R1.zip under the projects folder holds the revision.
            Zip(Path.Combine(folder, "P1", "R1.zip"), "Board.PrjPcb", "Sheet.SchDoc");

            // Wait blocks until the download, extraction and open have finished.
            Commands.ProjectCommands.OpenProjectRevisionAsync("S1", "P1", "R1").Wait();

            string opened = openedProjects.Single();
            Assert.Equal("Board.PrjPcb", Path.GetFileName(opened));
            // The revision's files are marked read-only.
            Assert.True(File.GetAttributes(Path.Combine(Path.GetDirectoryName(opened), "Sheet.SchDoc")).HasFlag(FileAttributes.ReadOnly));
        }

        [Fact]
        public void OpenProjectCopyOpensTheReleaseRenamedForTheRevision()
        {
            // releases/G5.zip holds the release.
            Zip(Path.Combine(folder, "releases", "G5.zip"), "Board.PrjPcb");

            Commands.ProjectCommands.OpenProjectCopyAsync("S1", "G5", "A/2").Wait();

            string opened = openedProjects.Single();
            // The revision label A/2 is appended to the project name as A_2, and the copy stays
            // writable.
            Assert.Equal("Board-A_2.PrjPcb", Path.GetFileName(opened));
            Assert.False(File.GetAttributes(opened).HasFlag(FileAttributes.ReadOnly));
            // G6 has no zip, so the task faults and Wait wraps the error in an AggregateException.
            Assert.Throws<AggregateException>(() => Commands.ProjectCommands.OpenProjectCopyAsync("S1", "G6", null).Wait());
        }

        [Fact]
        public void LocalChangesListTheProjectsAddedModifiedAndDeletedFiles()
        {
            var vcsProject = HostObject.Create<IVcsProject>();
            var designVault = HostObject.Create<IVcsDesignVault>();
            HostObject.Answer(designVault, "GetRepositoryType", TRepositoryType.trtMelnotro);
            HostObject.Answer(vcsProject, "DesignVault", designVault);
            HostObject.Answer(project, "DM_GetVCSProject", vcsProject);
            var sheet = HostObject.Create<IDocument>();
            HostObject.Answer(sheet, "DM_FullPath", Path.Combine(folder, "Sheet.SchDoc"));
            // A logical document outside the project folder, which does not appear among the
            // affected files.
            var outside = HostObject.Create<IDocument>();
            HostObject.Answer(outside, "DM_FullPath", Path.Combine(Path.GetTempPath(), "Other.SchDoc"));
            HostObject.Answer(project, "DM_LogicalDocumentCount", 2);
            HostObject.Answer(project, "DM_LogicalDocuments", args => (int)args[0] == 0 ? sheet : outside);
            // The deleted list also names Sheet.SchDoc, which is still a logical document, yet the
            // result lists it only once, as Added.
            var deleted = HostObject.Create<IVcsFileNames>();
            HostObject.Answer(deleted, "GetCount", 2);
            HostObject.Answer(deleted, "GetItems", args => Path.Combine(folder, (int)args[0] == 0 ? "Old.PcbDoc" : "Sheet.SchDoc"));
            var vcsManager = HostObject.Create(typeof(IServerModule), typeof(IVcsManager));
            HostObject.Answer(vcsManager, "GetDeletedFileList", deleted);
            // The project file reports modified and every other file reports added.
            HostObject.Answer(vcsManager, "BackgroundGetStatus", args => Path.GetFileName((string)args[1]) == "Board.PrjPcb"
                ? new TVCSStatusSet(new[] { TVCSStatus.adtVCSTS_ONDISK, TVCSStatus.adtVCSTS_MODIFIED })
                : new TVCSStatusSet(new[] { TVCSStatus.adtVCSTS_ONDISK, TVCSStatus.adtVCSTS_ADDED }));
            // The plug-in finds the version-control module by name.
            HostObject.Answer(host.Client, "GetServerModuleByName", args => (string)args[0] == "VersionControl" ? vcsManager : null);
            var user = HostObject.Create<IEDMS_UserInfo>();
            HostObject.Answer(user, "GetFirstName", "Ada");
            HostObject.Answer(user, "GetLastName", "Lo");
            HostObject.Answer(manager, "GetUserInfo", user);

            // The result is base64 over a JSON ProjectLocalChangesInfo, and the creator's display
            // name joins first and last name with a space.
            var data = Convert.FromBase64String(new X2Interactor().GetProjectLocalChangesInfo("P1"));
            var info = (Serialization.ProjectLocalChangesInfo)new DataContractJsonSerializer(typeof(Serialization.ProjectLocalChangesInfo)).ReadObject(new MemoryStream(data));

            Assert.Equal("Ada Lo", info.CreatedByDisplayName);
            Assert.Equal(new[] { "Board.PrjPcb Modified", "Sheet.SchDoc Added", "Old.PcbDoc Deleted" }, info.AffectedFiles.Select(f => f.Path + " " + f.Status));
            // P2 is not the workspace's project, so no info is returned.
            Assert.Null(new X2Interactor().GetProjectLocalChangesInfo("P2"));
        }

        /// <summary>
        /// Writes a zip whose entries each contain their own name, creating the parent folder
        /// first.
        /// </summary>
        private static void Zip(string path, params string[] names)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var archive = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (var name in names)
                    using (var writer = new StreamWriter(archive.CreateEntry(name).Open()))
                        writer.Write(name);
        }
    }
}
