/*
 * Checks the project details view models of the create and clone dialogs. It covers default name
 * picking against folders on disk, name and location validation, clone naming together with the
 * version-control switch, and the protocol check for an external repository. Every view model here
 * is built with a null ACL view model.
 */
using System.IO;
using Interop;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.CloneDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.ParameterEditor;
using Melnotro.ProjectDialogs.UI.ViewModels.Common.ProjectSharing;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog;
using Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Projects;
using Xunit;

namespace ProjectDialogsUI.Tests
{
    public class ProjectDetailsTests
    {
        // The sharing defaults hold WPF images, which Mono can't load; the details run without them.
        private static DefaultProjectAclViewModel Acl() => null;

        /// <summary>
        /// Plain details over a fresh model and parameter editor, used by the create tests.
        /// </summary>
        private static ProjectDetailsViewModel CreateDetails() =>
            new ProjectDetailsViewModel(HostObject.Create<IProjectService>(), new CreateProjectModel(), new ParameterEditorViewModel(), Acl());

        [Fact]
        public void DefaultNameSkipsFoldersThatAlreadyExistInTheLocation()
        {
            var details = CreateDetails();
            var template = new ProjectTemplateViewModel(new ProjectTemplate { ProjectType = ProjectType.PcbProject, Kind = "PCBPROJECT" }, TemplateLocation.Public);
            details.UpdateTemplate(template);
            // A random folder that already holds the template's default name and its _1 variant.
            var location = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            Directory.CreateDirectory(Path.Combine(location, template.DefaultProjectName));
            Directory.CreateDirectory(Path.Combine(location, template.DefaultProjectName + "_1"));

            // Setting the location picks the first free suffix, here _2, and fills in the name.
            details.SetDefaultLocalStorage(location);

            Assert.Equal(template.DefaultProjectName + "_2", details.Name);
            // With both a name and a location set, validation passes.
            Assert.True(details.Validate());
        }

        [Fact]
        public void NameWithForbiddenCharactersOrWithoutLocationFailsValidation()
        {
            var details = CreateDetails();
            // A slash is not allowed in a name, and no location has been set.
            details.Name = "Board/1";

            Assert.False(details.Validate());
            // The indexer returns a property's error text; for the location the test only checks
            // that an error exists.
            Assert.Contains("can't contain", details[nameof(details.Name)]);
            Assert.NotNull(details[nameof(details.LocalStorage)]);
        }

        [Fact]
        public void CloneIsNamedAfterTheSourceAndLeavesVersionControlForSimpleSyncProjects()
        {
            var mapper = HostObject.Create<IProjectParameterToFeatureMapper>();
            // The mapper reports a simple-sync parameter, which turns version control off for the
            // clone.
            HostObject.Answer(mapper, "HasSimpleSyncParameter", true);
            var clone = new ClonedProjectDetailsViewModel(HostObject.Create<IActiveConnectionProvider>(), HostObject.Create<IProjectService>(),
                HostObject.Create<INewProjectValidator>(), HostObject.Create<IRcsMenuManager>(), HostObject.Create<IVersionControlProvider>(),
                HostObject.Create<IMessageBoxService>(), HostObject.Create<IMainDialogService>(), new CreateProjectModel(), new ParameterEditorViewModel(),
                null, mapper, new TargetProjectBuilder(), Acl());

            // The clone is named after NAME, not HRID, with a Copy suffix, and the repository
            // folder follows the name.
            clone.Init(new Project { NAME = "Pump Station", HRID = "PRJ-1", Parameters = new ManagedProjectParameter[0] });

            Assert.Equal("Pump Station - Copy", clone.Name);
            Assert.Equal(clone.Name, clone.RepositoryFolder);
            Assert.False(clone.UseVersionControl);
        }

        [Fact]
        public void MakeAvailableOnlineRefusesAnExternalRepositoryOnAnUnsupportedProtocol()
        {
            var project = new ProjectDetailsCloudViewModel(HostObject.Create<IActiveConnectionProvider>(), HostObject.Create<IProjectService>(),
                HostObject.Create<INewProjectValidator>(), HostObject.Create<IRcsMenuManager>(), HostObject.Create<IVersionControlProvider>(),
                HostObject.Create<IMessageBoxService>(), HostObject.Create<IMainDialogService>(), new CreateProjectModel(), new ParameterEditorViewModel(),
                null, Acl());
            // The protocol check is made for an external repository.
            project.IsExternalRepository = true;

            // An ftp URL is refused and an https one is accepted.
            project.ExternalRepository = "ftp://vcs.example/board";
            Assert.False(project.CheckSupportedExternalVcsProtocol(false));
            project.ExternalRepository = "https://vcs.example/board";
            Assert.True(project.CheckSupportedExternalVcsProtocol(false));
        }
    }
}
