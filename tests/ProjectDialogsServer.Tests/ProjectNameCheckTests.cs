/*
 * Checks ProjectProvider's name check for a new project against a projects service served from a
 * temporary folder. The connection's project service URL is a file URI to that folder, and
 * projects.xml inside it lists the existing projects. The provider is built from real client
 * providers that share one session and one connection.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Interop;
using Melnotro.ProjectDialogs.AFS;
using Melnotro.ProjectDialogs.AFS.Clients;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Mappers;
using Xunit;

namespace ProjectDialogsServer.Tests
{
    public class ProjectNameCheckTests : IDisposable
    {
        /// <summary>
        /// A random folder per instance, removed with its contents in Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly ProjectProvider provider;

        public ProjectNameCheckTests()
        {
            // The workspace's projects service: a folder holding its project records.
            Directory.CreateDirectory(folder);
            // Two existing HRIDs: the base name and the same name with a _1 suffix.
            File.WriteAllText(Path.Combine(folder, "projects.xml"),
                "<ArrayOfProject><Project><GUID>P1</GUID><HRID>Power Board</HRID></Project><Project><GUID>P2</GUID><HRID>Power Board_1</HRID></Project></ArrayOfProject>");
            var connection = HostObject.Create<IActiveConnectionProvider>();
            HostObject.Answer(connection, "IsConnected", true);
            HostObject.Answer(connection, "GetProjectServiceUrl", new Uri(folder).AbsoluteUri);
            var session = HostObject.Create<ISessionProvider>();
            HostObject.Answer(session, "GetSession", "session");
            provider = new ProjectProvider(new IdsClientWorkspaceProvider(session, connection), new IdsClientGlobalProvider(session, connection),
                new ProjectsClientProvider(session, connection), new VaultClientProvider(session, connection),
                HostObject.Create<IProjectTypeMapper>(), connection, session, HostObject.Create<IShareManagerProvider>());
        }

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public async Task AnEmptyOrTakenNameIsRefusedAndAFreeOneSuggested()
        {
            // An empty name fails and no name is suggested.
            var empty = await provider.ValidateAddProjectAsync("", "Projects", null, "Projects/New");
            Assert.False(empty.ValidationResult);
            Assert.Null(empty.SuggestionProjectName);

            // A name matching an existing HRID in a different case counts as taken, and _1 is
            // taken too, so the suggestion keeps the typed casing and moves on to _2.
            var taken = await provider.ValidateAddProjectAsync("power board", "Projects", null, "Projects/power board");
            Assert.False(taken.ValidationResult);
            Assert.Equal("power board_2", taken.SuggestionProjectName);

            // A name that no project has passes.
            Assert.True((await provider.ValidateAddProjectAsync("Sensor Board", "Projects", null, "Projects/Sensor Board")).ValidationResult);
        }
    }
}
