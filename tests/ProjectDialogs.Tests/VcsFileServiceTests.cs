/*
 * Runs VcsFileService against a real temporary folder, with the host's file-system calls answered
 * by System.IO and version-control status answered from the statuses dictionary, keyed by file
 * name. The constructor scripts the shared host objects once for each test. Add writes a file and
 * records its statuses. Service builds a fresh service over those same objects on every call, so
 * answers scripted later inside a test, such as a confirmation or an error capture, reach every
 * service built after them. Dispose removes the folder with everything in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Interop;
using Melnotro.VersionControl.Contracts.Interfaces;
using Melnotro.VersionControl.Contracts.Interfaces.Background;
using Melnotro.VersionControl.Contracts.Models;
using Melnotro.VersionControl.Contracts.Models.Cache;
using Melnotro.VersionControl.Contracts.Models.Dialogs;
using Melnotro.VersionControl.DomainServices;
using RT_ClientServerInterface;
using RT_VCSFileNames;
using RT_VcsInterfaces;
using RT_Workspace;
using Xunit;

namespace ProjectDialogs.Tests
{
    public class VcsFileServiceTests : IDisposable
    {
        /// <summary>
        /// A unique folder per instance; xUnit creates a new instance for each test, so tests never
        /// see each other's files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "vcs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Keys are bare file names, not full paths; a file with no entry reports an empty status
        /// set.
        /// </summary>
        private readonly Dictionary<string, TVCSStatus[]> statuses = new Dictionary<string, TVCSStatus[]>();
        /// <summary>
        /// Records the file names the service asks the background service to invalidate.
        /// </summary>
        private readonly List<string> invalidated = new List<string>();
        private readonly IVcsProjectService projectService = HostObject.Create<IVcsProjectService>();
        private readonly IFileSystemService fileSystem = HostObject.Create<IFileSystemService>();
        private readonly IVcsBackgroundService background = HostObject.Create<IVcsBackgroundService>();
        private readonly IDXPWorkSpace workspace = HostObject.Create<IDXPWorkSpace>();
        private readonly IUIService ui = HostObject.Create<IUIService>();
        private readonly IVcsProject vcsProject = HostObject.Create<IVcsProject>();
        private readonly IVcsFileNamesFactory fileNamesFactory = HostObject.Create<IVcsFileNamesFactory>();

        public VcsFileServiceTests()
        {
            Directory.CreateDirectory(folder);
            // File-system answers go straight to System.IO, so the service sees exactly what Add
            // wrote and what DeleteFile removed.
            HostObject.Answer(fileSystem, "IsDirectoryExists", args => Directory.Exists((string)args[0]));
            HostObject.Answer(fileSystem, "IsFileExists", args => File.Exists((string)args[0]));
            HostObject.Answer(fileSystem, "GetFiles", args => Directory.GetFiles((string)args[0]));
            HostObject.Answer(fileSystem, "DeleteFile", args => { File.Delete((string)args[0]); return null; });
            // The status lookup reduces the second argument to its file name so it matches the
            // keys Add stores.
            HostObject.Answer(background, "BackgroundGetStatus", args =>
                new TVCSStatusSet(statuses.TryGetValue(Path.GetFileName((string)args[1]), out var s) ? s : new TVCSStatus[0]));
            HostObject.Answer(background, "InvalidateItem", args => { invalidated.Add(Path.GetFileName((string)args[0])); return null; });
            // The current VCS project resolves to a project whose full path is Board.PrjPcb inside
            // the temporary folder.
            var project = HostObject.Create<IProject>();
            HostObject.Answer(project, "DM_ProjectFullPath", Path.Combine(folder, "Board.PrjPcb"));
            HostObject.Answer(vcsProject, "GetProject", project);
            HostObject.Answer(projectService, "GetCurrentVcsProject", vcsProject);
            HostObject.Answer(workspace, "DM_FocusedDocument", (object)null);
            // Builds a real VcsFileNames from the list handed in, so the name sets the service
            // gets back hold the same paths it passed.
            HostObject.Answer(fileNamesFactory, "CreateFromFileNames", args =>
            {
                var names = new VcsFileNames();
                ((List<string>)args[0]).ForEach(names.Add);
                return names;
            });
        }

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// Writes the file with its own name as content and records its statuses; calling it again
        /// with the same name overwrites both.
        /// </summary>
        private string Add(string name, params TVCSStatus[] status)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, name);
            statuses[name] = status;
            return path;
        }

        /// <summary>
        /// A new service per call over the shared host objects, so answers scripted on them before
        /// the call apply to it.
        /// </summary>
        private VcsFileService Service() =>
            new VcsFileService(HostObject.Create<IClient>(), projectService, null,
                fileSystem, background, workspace, ui, fileNamesFactory);

        // Listing files (GetFiles, GetChangedFiles, GetDeletedFiles) makes each row through CreateFileModel, which asks the
        // host's icon service for a WPF BitmapImage: that signature does not load under Mono, so only the paths before it run here.
        [Fact]
        public void DeletedFilesNeedAProjectPath()
        {
            // A project with no scripted path and a null project both give null rather than an
            // empty list.
            Assert.Null(Service().GetDeletedFiles(HostObject.Create<IVcsProject>()));
            Assert.Null(Service().GetDeletedFiles(null));
        }

        [Fact]
        public void RepositoryCheckBeforeSavingNeedsAProjectFolder()
        {
            // ShowError messages are captured in order, so the assertion also checks which check
            // reports first.
            var errors = new List<string>();
            HostObject.Answer(ui, "ShowError", args => { errors.Add((string)args[0]); return null; });
            // An empty path fails with the path message; a bare file name has no folder part and
            // fails with the folder message.
            Assert.False(Service().ValidateProjectRepository(vcsProject, "", true));
            Assert.False(Service().ValidateProjectRepository(vcsProject, "Board.PrjPcb", true));
            Assert.Equal(new[] { "Project path is not specified", "Project folder is not specified" }, errors);
            // A full path inside an existing folder passes and shows no error.
            Assert.True(Service().ValidateProjectRepository(vcsProject, Path.Combine(folder, "Board.PrjPcb"), true));
        }

        [Fact]
        public void DeletesVersionedFilesThroughTheProjectAndOthersFromDisk()
        {
            // Both files exist on disk; only the versioned one will map to a document whose
            // project has a VCS project.
            string versioned = Add("Sheet.SchDoc");
            string plain = Add("Notes.txt");
            var project = HostObject.Create<IProject>();
            HostObject.Answer(project, "DM_GetVCSProject", vcsProject);
            var document = HostObject.Create<IDocument>();
            HostObject.Answer(document, "DM_Project", project);
            // Only the versioned path resolves to a document, so the plain file has no project and
            // is left to the file system.
            HostObject.Answer(workspace, "DM_GetDocumentFromPath", args => (string)args[0] == versioned ? document : null);
            HostObject.Answer(workspace, "DM_GetProjectFromPath", (object)null);
            var client = HostObject.Create<IClient>();
            HostObject.Answer(client, "GetDXPWorkspace", workspace);
            // The service also reaches the workspace through the static client, so the client is
            // set globally before deleting.
            DXP.GlobalVars.Client = client;
            var deletedByVcs = new List<string>();
            // Records the first name of each set handed to the VCS project's Delete.
            HostObject.Answer(vcsProject, "Delete", args => { deletedByVcs.Add(((IVcsFileNames)args[0]).GetItems(0)); return null; });
            var names = new VcsFileNames();
            names.Add(versioned);
            names.Add(plain);

            // Declining the confirmation deletes nothing.
            Assert.Equal(0, Service().DeleteFiles(names).GetCount());
            // GetUserConfirmation has no scripted answer yet, and the plain file still exists, so
            // the disk branch was not reached either.
            Assert.True(File.Exists(plain));

            // Once confirmed, each file takes its own branch.
            HostObject.Answer(ui, "GetUserConfirmation", true);
            IVcsFileNames deleted = Service().DeleteFiles(names);
            // The versioned file goes only through the VCS project's Delete and the plain one
            // through DeleteFile; the returned set counts both.
            Assert.Equal(new[] { versioned }, deletedByVcs);
            Assert.False(File.Exists(plain));
            Assert.Equal(2, deleted.GetCount());
        }
    }
}
