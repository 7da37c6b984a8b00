/*
 * Tests the footprint library view over a PcbLibraryDataObject, which reaches the library through
 * the board's server window. OpenLibrary builds a library of two components, with SOIC8 current
 * and DIP8 as the other. It gives the current one a parameter list backed by a local list and sets
 * the global client so a server module can be looked up. Only then does it initialize the data
 * object and wrap its footprint model in a LibraryFootprintViewModel. The tests rename the
 * footprint, check duplicate names against the other component and delete parameter rows through
 * the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;
using PCBInterfaces;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbLibraryViewModelTests
    {
        // A footprint library window holding SOIC8 (current) and DIP8, as the library document's
        // data object finds it through the board's server window.
        private static (LibraryFootprintViewModel footprint, IPCB_LibComponent current) OpenLibrary(params string[] parameterNames)
        {
            var board = HostObject.Create<IPCB_Board2>(typeof(IPCB_Primitive2));
            var library = HostObject.Create<IPCB_Library>();
            var current = HostObject.Create<IPCB_LibComponent>(typeof(IPCB_PrimitiveParameters));
            // GetCount, GetByIndex and RemoveByIndex all work on this one local list, so a removal
            // made through the grid shows on the next read of the list.
            var parameters = parameterNames.Select(name =>
            {
                var parameter = HostObject.Create<IPCB_Parameter>();
                HostObject.Answer(parameter, "GetName", name);
                return parameter;
            }).ToList();
            var list = HostObject.Create<IPCB_ParameterList>();
            HostObject.Answer(list, "GetCount", a => parameters.Count);
            HostObject.Answer(list, "GetByIndex", a => parameters[(int)a[0]]);
            HostObject.Answer(list, "RemoveByIndex", a => { parameters.RemoveAt((int)a[0]); return null; });
            HostObject.Answer(current, "ExportToList", list);
            var other = HostObject.Create<IPCB_LibComponent>();
            current.SetState_Pattern("SOIC8");
            other.SetState_Pattern("DIP8");
            HostObject.Answer(current, "I_ObjectAddress", new IntPtr(1));
            HostObject.Answer(board, "GetState_ServerWindow", library);
            HostObject.Answer(library, "GetState_CurrentComponent", current);
            HostObject.Answer(library, "ComponentCount", 2);
            // Index 0 answers the current component and any other index answers DIP8, so together
            // with ComponentCount 2 the library holds exactly both.
            HostObject.Answer(library, "GetComponent", a => (int)a[0] == 0 ? current : other);

            // The client is a static global and must be set before Initialize below. Its server
            // module is also an IPCB_ServerInterface.
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            HostObject.Answer(DXP.GlobalVars.Client, "GetServerModuleByName",
                HostObject.Create<RT_ClientServerInterface.IServerModule>(typeof(IPCB_ServerInterface)));
            var dataObject = new PcbLibraryDataObject(board, HostObject.Create<IDataObjectHelper>());
            dataObject.Initialize();
            // The four constructor arguments are null; the view model reaches the library only
            // through DataObjects.
            var viewModel = new PcbLibraryViewModel(null, null, null, null) { DataObjects = new[] { dataObject } };
            return (new LibraryFootprintViewModel(viewModel, dataObject.FootprintDataModel, null, null, null), current);
        }

        [Fact]
        public void RenamingTheFootprintWritesTheNewPatternToTheLibraryComponent()
        {
            var (footprint, current) = OpenLibrary();

            footprint.Pattern = "SOIC8-W";

            Assert.Equal("SOIC8-W", current.GetState_Pattern());
            Assert.Equal("SOIC8-W", footprint.Pattern);
        }

        [Fact]
        public void ANameOfAnotherFootprintIsRefusedWhateverItsCaseAndTheOwnNameIsAccepted()
        {
            var (footprint, current) = OpenLibrary();

            // "dip8" matches DIP8 only when case is ignored, so the throw shows the name check
            // ignores case, and the rejected name leaves the pattern as SOIC8.
            Assert.Throws<ValidationException>(() => footprint.Pattern = "dip8");
            Assert.Equal("SOIC8", current.GetState_Pattern());

            // A name that differs from the footprint's own only in case is accepted and stored
            // exactly as typed.
            footprint.Pattern = "soic8";
            Assert.Equal("soic8", current.GetState_Pattern());
        }
    

        [Fact]
        public void DeletingSelectedRowsRemovesThoseParametersFromTheFootprintAndReloadsTheGrid()
        {
            var (footprint, _) = OpenLibrary("A", "B", "C");
            var grid = footprint.ParametersViewModel;
            var rows = grid.Items.ToList();

            // The rows at indexes 0 and 2 are A and C. After the delete the reloaded grid holds B
            // alone.
            grid.DeleteItemCommand.Execute(new List<SelectedGridItem> { new SelectedGridItem(0, rows[0]), new SelectedGridItem(2, rows[2]) });

            Assert.Equal(new[] { "B" }, grid.Items.Select(p => p.Name));
        }
    }
}
