/*
 * Tests the project-folder provider over a fixed two-branch tree returned by a host
 * IFoldersProvider. One branch ends in a folder typed ProjectType, the other in one typed
 * LibraryType, and each assertion builds a fresh provider.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Interop;
using Melnotro.ProjectDialogs.AFS;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Xunit;

namespace ProjectDialogsServer.Tests
{
    public class ProjectFoldersProviderTests
    {
        /// <summary>
        /// Folder-type ids set on the leaf folders; the tests expect only a ProjectType folder to
        /// mark its ancestor as holding projects.
        /// </summary>
        private const string LibraryType = "9A7DAAEA-CA99-43D5-B8B4-FCAB074F82AD";
        private const string ProjectType = "7676A6A2-E325-4EA2-A627-200B29ED7DB5";

        private static ServerFolder Folder(string guid, string name, string parent, string type, params ServerFolder[] subfolders)
            => new ServerFolder { GUID = guid, HRID = name, ParentGuid = parent, FolderTypeGuid = type, Subfolders = subfolders.ToList() };

        private static ProjectFoldersProvider Provider()
        {
            var tree = Folder("root", "Vault", null, "",
                Folder("a", "Designs", "root", "", Folder("a1", "Boards", "a", ProjectType)),
                Folder("b", "Archive", "root", "", Folder("b1", "Parts", "b", LibraryType)));
            var folders = HostObject.Create<IFoldersProvider>();
            HostObject.Answer(folders, "GetFoldersTreeAsync", Task.FromResult(tree));
            return new ProjectFoldersProvider(folders);
        }

        [Fact]
        public async Task FolderPathJoinsTheNamesUpToTheRoot()
        {
            // The lookup passes "A1" against the stored "a1", so the match ignores case. Names
            // join from the root with backslashes, and an unknown id gives an empty string.
            Assert.Equal(@"Vault\Designs\Boards", await Provider().GetFolderPathAsync("A1"));
            Assert.Equal("", await Provider().GetFolderPathAsync("missing"));
        }

        [Fact]
        public async Task OnlySubfoldersHoldingAProjectFolderHaveProjects()
        {
            List<ServerFolder> subfolders = await Provider().GetSubfoldersWithProjectsAsync("root");

            // "b" is left out because its only subfolder is typed LibraryType; an unknown parent
            // gives an empty list.
            Assert.Equal(new[] { "a" }, subfolders.Select(folder => folder.GUID));
            Assert.Empty(await Provider().GetSubfoldersWithProjectsAsync("missing"));
        }
    }
}
