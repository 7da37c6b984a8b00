/*
 * Checks that a layer's Gerber file takes the board name plus its layer extension when the output
 * format is Different and there are no embedded boards.
 */
using System.Linq;
using Basic;
using Melnotro.PCB;
using Melnotro.PCB.Dialogs.FabricationDialog.Models;
using Melnotro.PCB.Dialogs.FabricationDialog.ViewModels;
using Xunit;

namespace PcbDialogs.Tests
{
    public class GerberFileNameTests
    {
        [Fact]
        public void LayerFilesAreNamedByTheirLayerExtension()
        {
            // Builds the layer from a bare layer record that holds only the id.
            string Name(uint id) => LayersHelper.GetTargetFileName(null, "Board", Enumerable.Empty<EmbeddedBoardInfo>(),
                new V7_Layer(new TV7_Layer { ID = id }), OutputFormat.Different);

            Assert.Equal("Board.GTL", Name(1));
            Assert.Equal("Board.GBS", Name(38));
            Assert.Equal("Board.GM13", Name(69));
        }
    }
}
