/*
 * Two checks. The parameter categorizer groups a project's parameters into rows that can each be
 * expanded, and the save confirmation helper asks a running importer for the document kind when
 * the client cannot name it.
 */
using System.Linq;
using Interop;
using Melnotro.ProjectDialogs.Interfaces.Dto;
using Melnotro.ProjectDialogs.UI.ViewModels.ConfirmSaveDocumentsDialog.Helpers;
using Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities.ProjectParameters;
using RT_ClientServerInterface;
using RT_Importer;
using Xunit;

namespace ProjectDialogsUI.Tests
{
    public class OpenAndSaveDialogTests
    {
        [Fact]
        public void EveryParameterGroupOfAProjectCanBeExpanded()
        {
            var settings = new ProjectParametersUiSettings();
            // The categorizer takes one factory for group header rows and one for parameter rows,
            // and both share the same UI settings.
            var rows = new ProjectParametersCategorizer(() => new GroupedParameterViewModel(settings), p => new GroupedParameterViewModel(p, settings))
                .Categorize(new[]
                {
                    new ManagedProjectParameter { ParameterName = "Number of nets", ParameterValue = "12" },
                    new ManagedProjectParameter { ParameterName = "PCB files", ParameterValue = "Board.PcbDoc" },
                });

            // The net count lands in the Design group and the PCB file list in the Project group,
            // and both groups start expanded.
            Assert.Equal(new[] { "Design", "Project" }, rows.Select(r => r.Group));
            // Collapsing one row leaves the other expanded, so expansion is kept per row.
            rows[1].IsExpanded = false;
            Assert.Equal(new[] { true, false }, rows.Select(r => r.IsExpanded));
        }

        [Fact]
        public void AnImporterThatIsAlreadyRunningNamesTheDocumentKind()
        {
            var importer = HostObject.Create<IServerModule>(typeof(IImporterManager_ServerInterface));
            HostObject.Answer(importer, "GetDocKindForDocument", "PADS_ASCII");
            var client = HostObject.Create<IClient>();
            // The client reports UNKNOWN, which sends the helper on to the ImporterManager module.
            HostObject.Answer(client, "GetDocumentKindFromDocumentPathEx", "UNKNOWN");
            HostObject.Answer(client, "GetServerRecordByName", HostObject.Create<IServerRecord>());
            // Only ImporterManager resolves to a module, and it is created with the importer
            // server interface so the helper can use it as one.
            HostObject.Answer(client, "GetServerModuleByName", args => (string)args[0] == "ImporterManager" ? importer : null);
            DXP.GlobalVars.Client = client;

            Assert.Equal("PADS_ASCII", ConfirmSaveHelper.GetDocumentKindFromFullPath("board.asc"));
        }
    }
}
