/*
 * Checks how a net on a child sheet is named when a sheet symbol repeats that sheet. The sheet
 * name Repeat(U,1,2) gives two channels, and the project options come from a small project file
 * written to the temp folder. The child's net then gets one full name per hierarchy path.
 */
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.DataModel.EngineObjects;
using Xunit;

namespace Sch.Tests
{
    public partial class SignalCreatorTests
    {
        [Fact]
        public void ANetOnARepeatedChildSheetGetsOneNameForEachChannel()
        {
            var top = SchSheet.Create(null);
            var symbol = SchSheetSymbol.Create(null);
            symbol.GetState_SheetFileName().SetState_Text("C.SchDoc");
            symbol.GetState_SheetName().SetState_Text("Repeat(U,1,2)");
            // A sheet entry makes the project hierarchical, so the child sheet is used once per channel.
            var entry = SchSheetEntry.Create(null);
            entry.SetState_Name("IN");
            symbol.AddContainedObject(entry);
            top.AddSchObject(symbol);
            var child = SchSheet.Create(null);
            Wire(child, 0, 1000);
            Label(child, "A", 500);
            var topData = Build("T", top);
            var childData = Build("C", child);
            // The random file name keeps runs apart. With the channel designator format written
            // here, label A on the two channels comes out as A_U1 and A_U2.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".PrjPcb");
            System.IO.File.WriteAllLines(path, new[] { "[Design]", "ChannelDesignatorFormatString=$Component_$RoomName" });
            var options = PrjPcbReader.Create(path).Read().GetProjectOptions();
            var creator = Creator(options, topData, childData);
            var net = childData.GetConnectionLinks().Single(link => link.Is(ConnectionType.eNet));

            var names = creator.Hierarchies.GetAllHierarchy(childData.Id).Select(hierarchyPath => creator.CreateSignal(net, hierarchyPath).FullNameInfo.FullName);

            Assert.Equal(new[] { "A_U1", "A_U2" }, names.OrderBy(name => name));
        }
    }
}
