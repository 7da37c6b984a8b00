/*
 * Checks that the connection view model names a selection by its connection kinds, and that its
 * harness commands reach the connection drawing object in the right order. ViewModelOver wraps
 * each host connection through an SdDataObjectFactory and hands the whole array to the view model
 * through IViewModel.DataObjects. Every test feeds the view model that way. Connection makes a
 * host connection whose GetConnectionType answers with the given kind, so each test sets up only
 * what it checks.
 */
using System.Collections.Generic;
using System.Linq;
using Interop;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Melnotro.Designer.InteractiveProperties.Providers.SD;
using Melnotro.Designer.InteractiveProperties.Providers.SD.Views;
using Rt_SystemDesign;
using RT_SystemDesign.ECO;
using Xunit;

namespace IppProviders.Tests
{
    public class SdConnectionViewModelTests
    {
        private static SdConnectionViewModel ViewModelOver(params IConnectionDrawingObject[] connections)
        {
            var factory = new SdDataObjectFactory(HostObject.Create<IDataObjectHelper>());
            var viewModel = new SdConnectionViewModel();
            ((IViewModel)viewModel).DataObjects = connections.Select(connection => factory.CreateDataObjectFromExternalObject(connection)).ToArray();
            return viewModel;
        }

        private static IConnectionDrawingObject Connection(TSdConnectionType type)
        {
            var connection = HostObject.Create<IConnectionDrawingObject>();
            HostObject.Answer(connection, "GetConnectionType", type);
            return connection;
        }

        [Fact]
        public void TitleNamesTheCommonConnectionTypeOfTheSelection()
        {
            // Worked cases: two harnesses give the plural Harnesses and two opposite pairs show as
            // Wires. A single direct connection stays singular. An opposite pair mixed with a same
            // pair falls back to the generic Connections.
            Assert.Equal("Harnesses", ViewModelOver(Connection(TSdConnectionType.eConnectionHarness), Connection(TSdConnectionType.eConnectionHarness)).DataObjectTypeDisplayName);
            Assert.Equal("Wires", ViewModelOver(Connection(TSdConnectionType.eConnectionOppositePair), Connection(TSdConnectionType.eConnectionOppositePair)).DataObjectTypeDisplayName);
            Assert.Equal("Direct Connection", ViewModelOver(Connection(TSdConnectionType.eConnectionDirect)).DataObjectTypeDisplayName);
            Assert.Equal("Connections", ViewModelOver(Connection(TSdConnectionType.eConnectionOppositePair), Connection(TSdConnectionType.eConnectionSamePair)).DataObjectTypeDisplayName);
        }

        [Fact]
        public void HarnessCommandsAddAndRemoveNetsInTheSelectedGroup()
        {
            var net = HostObject.Create<IDrawingObjectConnectionNet>();
            HostObject.Answer(net, "GetPhysicalConnectionId", 42);
            var group = HostObject.Create<IDrawingObjectConnectionNetGroup>();
            HostObject.Answer(group, "GetId", 7);
            HostObject.Answer(group, "GetGroupNets", new[] { net });
            var connection = Connection(TSdConnectionType.eConnectionHarness);
            HostObject.Answer(connection, "GetConnectionNetGroups", new[] { group });
            var calls = new List<string>();
            // Each command's host method records its name and arguments, so AddNet called with
            // group id 7 becomes AddNet(7). foreach gives every lambda its own copy of name, so
            // the four entries don't all record the last name.
            foreach (var name in new[] { "AddNet", "AddNetGroup", "RemoveNet", "RemoveNetGroup" })
            {
                HostObject.Answer(connection, name, args => { calls.Add(name + "(" + string.Join(",", args) + ")"); return null; });
            }
            var viewModel = ViewModelOver(connection);

            // Adding a group works with nothing selected, but adding a net stays disabled until a
            // group is selected.
            viewModel.AddHarnessGroupCommand.Execute(null);
            Assert.False(viewModel.AddHarnessNetCommand.CanExecute(null));
            viewModel.SelectedNetGroup = viewModel.ConnectionNetGroups.Single();
            viewModel.AddHarnessNetCommand.Execute(null);
            Assert.Equal("Add Connection", viewModel.AddHarnessDescription);
            // Removal names the net by its physical connection id (42), while adding named the
            // group by its id (7).
            viewModel.SelectedNet = (SdConnectionNetWrapper)viewModel.SelectedNetGroup.GroupNets.Single();
            viewModel.RemoveHarnessConnectionCommand.Execute(null);
            // Assigning the group again makes the same remove command act on the group rather than
            // on net 42, as the expected RemoveNetGroup(7) shows.
            viewModel.SelectedNetGroup = viewModel.ConnectionNetGroups.Single();
            viewModel.RemoveHarnessConnectionCommand.Execute(null);

            // The recorded list must match call for call and in order, so a reordered or repeated
            // host call fails the test.
            Assert.Equal(new[] { "AddNetGroup()", "AddNet(7)", "RemoveNet(42)", "RemoveNetGroup(7)" }, calls);
        }
    }
}
