/*
 * Checks the ViewModel mapping profile from MapperFactory: how a PhysicalConnectionWrapper becomes
 * a ConnectionAddressModel row, and how a ModuleEntry becomes a ModuleEntryModel. Wire builds one
 * wrapper whose only varying input is the connection type, so the two connection tests isolate
 * what link and harness types change in the row.
 */
using System.Linq;
using AutoMapper;
using Melnotro.Designer.SystemDesign.Infrastructure.Mapping;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Components;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules;
using Melnotro.Designer.SystemDesign.UI.DataWrappers.PhysicalConnectionWrapper;
using Melnotro.Designer.SystemDesign.UI.Models.ConnectionManager;
using Melnotro.Designer.SystemDesign.UI.Models.SplitEntries;
using RT_SystemDesign.ECO;
using Xunit;

namespace SystemDesign.Tests
{
    public class DialogMappingTests
    {
        /// <summary>
        /// Built for MapperDestination.ViewModel, so only that profile's maps are in play; each
        /// test instance gets its own mapper.
        /// </summary>
        private readonly IMapper mapper = new MapperFactory().GetMapper(MapperDestination.ViewModel);

        private static PhysicalConnectionWrapper Wire(TSdConnectionType type)
        {
            // The mated part P7 can be reached only through FirstPin.MatedPin.Component. The
            // harness test shows the mapper uses it in place of FromPart J1.
            var matedPart = new Component { Designator = "P7" };
            var firstPin = new Pin { NetName = "GND", MatedPin = new Pin { Component = matedPart } };
            return new PhysicalConnectionWrapper
            {
                LogicalConnection = new LogicalConnection { Id = 12, ConnectionType = type, Designator = "W3" },
                PhysicalConnection = new BaseLogicalObject { Id = 5 },
                Designator = "W-1",
                NetName = "GND",
                FromModule = new Module { Designator = "M1" },
                FromPart = new Component { Designator = "J1" },
                FirstPin = firstPin
            };
        }

        [Fact]
        public void ConnectionRowIsNamedAfterTheConnectionAndShowsBothEnds()
        {
            var row = mapper.Map<ConnectionAddressModel>(Wire(TSdConnectionType.sdctLink));

            // The name joins the LogicalConnection id, the type shown as Link, and the connection
            // designator: 12, Link and W3 give 12#Link (W3).
            Assert.Equal("12#Link (W3)", row.ConnectionName);
            Assert.True(row.IsConnectionSwapSupported);
            Assert.Equal(5, row.PhysicalConnectionId);
            Assert.Equal("W-1", row.WireId);
            Assert.Equal("GND", row.WireNetName);
            Assert.Equal("M1", row.FromModuleNet.ModuleName);
            Assert.Equal("J1", row.FromModuleNet.PartName);
            Assert.Equal("GND", row.FromModuleNet.NetName);
            // The wrapper sets no part for the far end, so that end shows the No Part text.
            Assert.Equal("No Part", row.ToModuleNet.PartName);
        }

        [Fact]
        public void HarnessEndNamesTheMatedPartAndCannotBeSwapped()
        {
            var row = mapper.Map<ConnectionAddressModel>(Wire(TSdConnectionType.sdctHarness));

            Assert.False(row.IsConnectionSwapSupported);
            Assert.Equal("P7", row.FromModuleNet.PartName);
        }

        [Fact]
        public void EntryWithOnePartListsItsPinsInNaturalOrder()
        {
            var entry = new ModuleEntry { Designator = "J1" };
            entry.Parts.Add(new Component { Designator = "U1" });
            entry.Pins.Add(new Pin { Id = 1, Designator = "P10", Entry = entry });
            entry.Pins.Add(new Pin { Id = 2, Designator = "P2", Entry = entry });

            var model = mapper.Map<ModuleEntryModel>(entry);

            Assert.Equal("J1", model.EntryName);
            // P10 was added before P2, yet P2 comes first, so pins are ordered by their numbers
            // rather than as plain strings, where P10 would sort before P2.
            Assert.Equal(new[] { "P2", "P10" }, model.Components.Select(c => c.ComponentName));
            Assert.All(model.Components, c => Assert.Equal(ModuleEntryComponentType.Pin, c.ComponentType));
        }
    }
}
