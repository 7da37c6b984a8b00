/*
 * Checks the entry view models. A connection entry keeps the host's reason for refusing a part as
 * an error on Part until the part is removed. A module entry shows or hides its mated parts and
 * pins according to how its mated entry ends. DataObjectOf wraps any host drawing object through
 * the SD factory. HostWithPartSearch must run before an entry view model is made.
 */
using System.Linq;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SD;
using Melnotro.Designer.InteractiveProperties.Providers.SD.Views;
using Melnotro.Edp.Interfaces.DataHelpers;
using Rt_SystemDesign;
using Xunit;

namespace IppProviders.Tests
{
    public class SdEntryViewModelTests
    {
        private static IDataObject DataObjectOf(object drawingObject) =>
            new SdDataObjectFactory(HostObject.Create<IDataObjectHelper>()).CreateDataObjectFromExternalObject(drawingObject);

        /// <summary>A connection entry's supply-chain section asks the host for the part search server when it is made.</summary>
        private static void HostWithPartSearch()
        {
            // The client is static global state, so every test that needs it sets it again. Only a
            // request for PartSearch gets a server module; every other name gets null.
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            HostObject.Answer(DXP.GlobalVars.Client, "GetServerModuleByName", a => (string)a[0] == "PartSearch" ? HostObject.Create<RT_ClientServerInterface.IServerModule>() : null);
        }

        [Fact]
        public void ConnectionEntryShowsWhyAPartWasNotAddedUntilThePartIsRemoved()
        {
            HostWithPartSearch();
            var entry = HostObject.Create<IConnectionEntryDrawingObject>();
            // The answer writes the reason into the first argument slot and returns false, which
            // is how this host reports a refused part.
            HostObject.Answer(entry, "AddPartToEntry", args => { args[0] = "No mated part"; return false; });
            bool removed = false;
            HostObject.Answer(entry, "RemovePartFromEntry", args => removed = true);
            var viewModel = new SdConnectionEntryViewModel(null, HostObject.Create<IVaultHelperService>());
            ((IViewModel)viewModel).DataObjects = new[] { DataObjectOf(entry) };

            viewModel.AddPartToEntryCommand.Execute(null);
            // The reason is kept as an error keyed by the Part property name, exactly as the host
            // worded it.
            Assert.Equal(new[] { "No mated part" }, viewModel.GetErrors(nameof(viewModel.Part)).Cast<string>());

            viewModel.RemovePartFromEntryCommand.Execute(null);
            Assert.True(removed);
            // HasErrors being false shows that removing the part leaves no error on any property,
            // not only on Part.
            Assert.False(viewModel.HasErrors);
        }

        [Fact]
        public void ModuleEntryHidesItsMatedPartsAndPinsOnlyWhenTheMatedEntryEndsInAWire()
        {
            HostWithPartSearch();
            // Both terminations run in one loop with fresh host objects and a fresh view model.
            // eWire hides both lists and CrimpFerrule keeps them visible.
            foreach (var termination in new[] { TerminationType.eWire, TerminationType.CrimpFerrule })
            {
                var moduleEntry = HostObject.Create<IModuleEntryDrawingObject>(typeof(IDrawingObjectWithMatedEntry));
                var matedEntry = HostObject.Create<IConnectionEntryDrawingObject>();
                HostObject.Answer(matedEntry, "GetTerminationType", termination);
                HostObject.Answer(moduleEntry, "GetMatedEntry", matedEntry);
                var viewModel = new SdModuleEntryViewModel(null, HostObject.Create<IVaultHelperService>());
                ((IViewModel)viewModel).DataObjects = new[] { DataObjectOf(moduleEntry) };

                // Reload is the step that reads the mated entry after DataObjects is set.
                // MatedComponent comes back as a connection entry view model built from that
                // entry.
                viewModel.Reload();

                Assert.IsType<SdConnectionEntryViewModel>(viewModel.MatedComponent);
                Assert.Equal(termination != TerminationType.eWire, viewModel.GetPropertyVisible(nameof(viewModel.MatedParts)));
                Assert.Equal(termination != TerminationType.eWire, viewModel.GetPropertyVisible(nameof(viewModel.MatedPins)));
            }
        }

        [Fact]
        public void ModuleEntryPinMappingIsOffBeforeItsMatedPartsAreLoaded()
        {
            var viewModel = new SdModuleEntryViewModel(null, HostObject.Create<IVaultHelperService>());

            // With no DataObjects and no Reload there are no mated parts, so pin mapping stays
            // disabled; this test needs no part-search host.
            Assert.False(viewModel.MapByPinOrderCommand.CanExecute(null));
        }
    }
}
