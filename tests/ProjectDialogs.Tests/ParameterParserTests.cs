using System.Collections.Generic;
using Interop;
using Melnotro.VersionControl.Commands;
using Melnotro.VersionControl.Contracts.Interfaces;
using Melnotro.VersionControl.Contracts.Models;
using RT_ClientServerInterface;
using RT_VCSFileNames;
using RT_VcsInterfaces;
using RT_Workspace;
using Xunit;

namespace ProjectDialogs.Tests
{
    public class ParameterParserTests
    {
        private readonly IDXPWorkSpace workspace = HostObject.Create<IDXPWorkSpace>();
        private readonly IVcsPreferences preferences = HostObject.Create<IVcsPreferences>();
        private readonly IVcsProject vcsProject = HostObject.Create<IVcsProject>();
        private readonly IProject project = HostObject.Create<IProject>();

        public ParameterParserTests()
        {
            // VCS is on by default; one test turns it off to check that commands are then dropped.
            HostObject.Answer(preferences, "IsVcsEnabled", true);
            HostObject.Answer(project, "DM_ProjectFullPath", @"C:\P\Board.PrjPcb");
            HostObject.Answer(project, "DM_ManagedProjectGUID", "AB-CD");
            HostObject.Answer(project, "DM_GetVCSProject", vcsProject);
            var document = HostObject.Create<IDocument>();
            HostObject.Answer(document, "DM_FullPath", @"C:\P\Sheet.SchDoc");
            HostObject.Answer(document, "DM_Project", project);
            // Only the Sheet.SchDoc path resolves to a document, so any other document path finds
            // nothing.
            HostObject.Answer(workspace, "DM_GetDocumentFromPath", args => (string)args[0] == @"C:\P\Sheet.SchDoc" ? document : null);
            HostObject.Answer(workspace, "DM_ProjectCount", 1);
            HostObject.Answer(workspace, "DM_Projects", project);
        }

        private ParameterParser Parser()
        {
            var factory = HostObject.Create<IVcsFileNamesFactory>();
            // Each call builds a new list holding just the given path.
            HostObject.Answer(factory, "CreateFromSingleFileName", args =>
            {
                var names = new VcsFileNames();
                names.Add((string)args[0]);
                return names;
            });
            return new ParameterParser(workspace, preferences, factory, HostObject.Create<IVcsCommandService>());
        }

        [Fact]
        public void DocumentParametersBecomeCommandOnTheDocumentOrItsProject()
        {
            // Compare acts on the document itself, takes the VCS project of the document's
            // project, and reads Mode=pcbcopper in lower case as copper compare.
            IVcsCommandData compare = Parser().GetVcsCommandData(@"ObjectKind=Document|DocumentPath=C:\P\Sheet.SchDoc|Action=Compare|Mode=pcbcopper");
            Assert.Equal(TVcsCommand.cmdCompare, compare.Command);
            Assert.True(compare.IsCopperCompareMode);
            Assert.Same(vcsProject, compare.VcsProject);
            Assert.Equal(@"C:\P\Sheet.SchDoc", compare.FileNames.GetItems(0));

            // Open acts on the document's project file, and Mode counts only for compare.
            IVcsCommandData open = Parser().GetVcsCommandData(@"objectkind=document|DocumentPath=C:\P\Sheet.SchDoc|Action=open|Mode=PCBCopper|SilentMode=True");
            // Parameter names and values are read without regard to case.
            Assert.Equal(TVcsCommand.cmdOpen, open.Command);
            Assert.False(open.IsCopperCompareMode);
            Assert.True(open.SilentMode);
            // The file is the project path, not the document path.
            Assert.Equal(@"C:\P\Board.PrjPcb", open.FileNames.GetItems(0));

            // A document the workspace does not know drops the command.
            Assert.Null(Parser().GetVcsCommandData(@"ObjectKind=Document|DocumentPath=C:\P\Other.SchDoc|Action=Open"));
        }

        [Fact]
        public void StringWithNoActionNeedsATarget()
        {
            // With no action and no object kind there is no target, so nothing is returned.
            Assert.Null(Parser().GetVcsCommandData(@"DocumentPath=C:\P\Sheet.SchDoc"));

            IVcsCommandData project = Parser().GetVcsCommandData(@"ObjectKind=Project|DocumentPath=C:\P\Board.PrjPcb");
            // DM_GetProjectFromPath is not answered yet, so the project is not found and the
            // command is dropped.
            Assert.Null(project);
            HostObject.Answer(workspace, "DM_GetProjectFromPath", this.project);
            project = Parser().GetVcsCommandData(@"ObjectKind=Project|DocumentPath=C:\P\Board.PrjPcb");
            // Once the project is found, a string with no Action gives cmdNone aimed at the
            // project file.
            Assert.Equal(TVcsCommand.cmdNone, project.Command);
            Assert.Equal(@"C:\P\Board.PrjPcb", project.FileNames.GetItems(0));

            // The working-folders checkout has no command value and no target.
            IVcsCommandData checkout = Parser().GetVcsCommandData("Action=CheckoutSVNDBLIBWorkingFolders");
            // This action is flagged by its own property and leaves Command at cmdNone, with no
            // target needed.
            Assert.True(checkout.IsCheckoutSVNDBLIBWorkingFolders);
            Assert.Equal(TVcsCommand.cmdNone, checkout.Command);

            // With VCS off the same action is dropped.
            HostObject.Answer(preferences, "IsVcsEnabled", false);
            Assert.Null(Parser().GetVcsCommandData("Action=CheckoutSVNDBLIBWorkingFolders"));
        }

        [Fact]
        public void UrlQueryNamesTheProjectToAdd()
        {
            ParameterParser parser = Parser();
            // The query after the question mark is split into pairs, and %2D is decoded to a dash.
            IDictionary<string, string> query = parser.ParseUrlParameters("dxp://VersionControl:AddProject_URL?ProjectGUID=ab%2Dcd&Mode=PCBCopper&SilentMode=true");
            Assert.Equal(new Dictionary<string, string> { { "ProjectGUID", "ab-cd" }, { "Mode", "PCBCopper" }, { "SilentMode", "true" } }, query);

            // The project is found by its managed GUID without regard to case; one under VCS is not added twice.
            Assert.Null(parser.GetVcsAddProjectCommandData("ProjectGUID=" + query["ProjectGUID"]));
            // Until now the project had a VCS project, so the add was refused. Clearing it lets
            // the add through, and the GUID ab-cd still matches AB-CD.
            HostObject.Answer(project, "DM_GetVCSProject", (object)null);
            IVcsCommandData add = parser.GetVcsAddProjectCommandData("ProjectGUID=" + query["ProjectGUID"]);
            Assert.Equal(TVcsCommand.cmdAdd, add.Command);
            Assert.Equal(@"C:\P\Board.PrjPcb", add.FileNames.GetItems(0));

            // An empty project GUID throws rather than returning null.
            Assert.Throws<System.ArgumentException>(() => parser.GetVcsAddProjectCommandData("ProjectGUID="));
        }
    }
}
