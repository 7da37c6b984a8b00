/*
 * Checks two naming rules from the core model. ChannelsNames expands a repeated sheet symbol's
 * name into channel names, and BusSignals reads a bus name's range into its list of signals and
 * its kind.
 */
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Layer2Base.Design;
using Xunit;

namespace Sch.Tests
{
    // The naming rules the compiler and the ERC rest on: a repeated sheet symbol's channels, a bus name's width and kind.
    public class CompilationModelTests
    {
        [Fact]
        public void ARepeatedSheetSymbolsChannelsAreNamedByTheProjectStructureInChannelOrder()
        {
            Layer2Id parent = Layer2Id.Create(), child = Layer2Id.Create(), symbol = Layer2Id.Create(), otherSymbol = Layer2Id.Create();
            var childEntry = new SchematicEntry(child);
            var second = new SchematicEntryInfo(parent, child, symbol, "U", 1, 2);
            // The second channel's info is added before the first, so the expected order below
            // comes from the channel values, not from insertion.
            var first = new SchematicEntryInfo(parent, child, symbol, "U", 0, 1);
            var other = new SchematicEntryInfo(parent, child, otherSymbol, "V", 0, 1);
            foreach (var info in new[] { second, first, other })
                childEntry.AddParentSchematicInfo(info);
            // Channel values as the project-wide indexing gives them.
            first.UpdateChannelDetails(3);
            // Channel values 3 and 4 give U3 and U4. The info for otherSymbol plays no part in
            // naming this symbol's channels.
            second.UpdateChannelDetails(4);
            other.UpdateChannelDetails(1);

            Assert.Equal(new[] { "U3", "U4" }, ChannelsNames.Create("Repeat(U,1,2)", symbol, childEntry).GetNames());
            // Without a child entry, the names fall back to the range written in the text, 1 to 2.
            Assert.Equal(new[] { "U1", "U2" }, ChannelsNames.Create("Repeat(U,1,2)", symbol, null).GetNames());
            // A name that is not a Repeat yields just itself.
            Assert.Equal(new[] { "X1" }, ChannelsNames.Create("X1", symbol, childEntry).GetNames());
        }

        [Fact]
        public void ABusNamesWidthAndKindFollowItsRange()
        {
            // D[0..3] yields 4 signals and is forward. D[7..4] lists them from 7 down to 4 and is
            // reverse. CLK has no range, so it is one generic signal.
            var forward = BusSignals.Create("D[0..3]");
            var reverse = BusSignals.Create("D[7..4]");
            var plain = BusSignals.Create("CLK");

            Assert.Equal(4, forward.Count());
            Assert.Equal(Rt_Util.TBusKind.Forward, forward.BusKind);
            Assert.Equal(new[] { "D7", "D6", "D5", "D4" }, reverse.GetSignals().ToArray());
            Assert.Equal(Rt_Util.TBusKind.Reverse, reverse.BusKind);
            Assert.Equal(1, plain.Count());
            Assert.Equal(Rt_Util.TBusKind.Generic, plain.BusKind);
            // Comparing with null returns false rather than throwing.
            Assert.False(plain.Equals(null));
        }
    }
}
