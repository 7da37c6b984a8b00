/*
 * Shares its partial class with the hierarchy test, and the constructor puts SchDesign's container
 * in place. Helpers lay out horizontal wires and net labels at y 0 on engine sheets, build each
 * sheet into complete schematic data, and wrap the schematics in a project to get a
 * GlobalSignalsCreator. Tests ask that creator for one net's signal and check its name and
 * contents, or compare project structures built with and without a sheet.
 */
using System.Linq;
using Basic;
using Interop;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using Melnotro.Sch.SignalCreator.Signals;
using rt_basic;
using RT_ClientServerInterface;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace Sch.Tests
{
    public partial class SignalCreatorTests
    {
        public SignalCreatorTests()
        {
            IoCProvider.SetContainer(SchDesign.Container);
        }

        private static T Create<T>(TObjectId objectId) where T : class => ObjectsFactory.Instance.CreateObjectById(objectId) as T;

        private static SchWire Wire(SchSheet sheet, int x1, int x2)
        {
            var wire = Create<SchWire>(TObjectId.eWire);
            wire.SetState_VerticesCount(2);
            wire.SetState_Vertex(1, new TLocation { X = x1, Y = 0 });
            wire.SetState_Vertex(2, new TLocation { X = x2, Y = 0 });
            sheet.AddSchObject(wire);
            return wire;
        }

        private static void Label(SchSheet sheet, string text, int x)
        {
            var label = Create<SchNetLabel>(TObjectId.eNetLabel);
            label.SetState_Text(text);
            label.SetState_Location(new TLocation { X = x, Y = 0 });
            sheet.AddSchObject(label);
        }

        private static SchematicData Build(string name, SchSheet sheet)
        {
            var dataSheet = (ISchDataSheet)((IDataObjectOwner)sheet).GetDataObject();
            // PadRight makes an eight-character unique id, so A becomes AXXXXXXX. Names of eight
            // or more characters are used unchanged.
            dataSheet.SetUniqueId(name.PadRight(8, 'X'));
            return SchematicBuilder.Build("/tmp/" + name + ".SchDoc", dataSheet, new IdGenerator(), SchematicDataState.Complete).GetSchematicData();
        }

        private static GlobalSignalsCreator Creator(ProjectOptions options, params SchematicData[] schematics)
        {
            var project = new ProjectData(new IdGenerator(), HostObject.Create<IProjectContainer>(), "/tmp/Signals.PrjPcb");
            foreach (var schematic in schematics)
            {
                project.AddSchematicIfNotExists(schematic);
            }

            // Order matters here. The structure is built from the project's schematics once all of
            // them are added. The hierarchies take the project and that structure, and the creator
            // takes all three.
            var structure = new ProjectStructureBuilder(project.Schematics, options).Build();
            var hierarchies = HierarchyBuilder.Build(project, structure, options, null);
            return new GlobalSignalsCreator(project, structure, hierarchies, options, null, null);
        }

        [Fact]
        public void TwoSheetsJoinedByANetLabelMakeOneNetNamedByIt()
        {
            var sheetA = SchSheet.Create(null);
            Wire(sheetA, 0, 1000);
            // Each label sits on its sheet's wire, which runs from x 0 to 1000, so each sheet has
            // one net. The shared text SIG joins the two nets into one signal with two local
            // signals and both labels among its objects.
            Label(sheetA, "SIG", 500);
            var sheetB = SchSheet.Create(null);
            Wire(sheetB, 0, 1000);
            Label(sheetB, "SIG", 300);
            var a = Build("A", sheetA);
            var b = Build("B", sheetB);

            var signal = (GlobalSignalInfo)Creator(ProjectOptions.CreateDefaultProjectOptions(), a, b)
                .CreateSignal(a.GetConnectionLinks().Single(link => link.Is(ConnectionType.eNet)));

            Assert.Equal("SIG", signal.FullNameInfo.FullName);
            Assert.Equal(2, signal.LocalSignals.Count);
            Assert.Equal(2, signal.Objects.Count(o => o.Value is NetLabel));
        }

        [Fact]
        public void LabelsOfOneNameJoinWiresOnASheetAndTheNaturallyFirstLabelNamesTheNet()
        {
            var sheet = SchSheet.Create(null);
            Wire(sheet, 0, 1000);
            Label(sheet, "D10", 200);
            // D10 at 200 and D9 at 800 are on the same wire, and the second D9 at 2500 lies on the
            // wire from 2000 to 3000, so the two nets form one signal. D9 names it, although
            // ordinal comparison would put D10 first, because 9 is below 10.
            Label(sheet, "D9", 800);
            Wire(sheet, 2000, 3000);
            Label(sheet, "D9", 2500);
            var schematic = Build("L", sheet);
            var nets = schematic.GetConnectionLinks().Where(link => link.Is(ConnectionType.eNet)).ToList();

            var signal = (GlobalSignalInfo)Creator(ProjectOptions.CreateDefaultProjectOptions(), schematic).CreateSignal(nets[0]);

            Assert.Equal(2, nets.Count);
            Assert.Equal("D9", signal.FullNameInfo.FullName);
            Assert.All(nets, net => Assert.Contains(signal.Objects, o => o.Value.Id == net.Id));
        }

        [Fact]
        public void ASheetAddedToTheProjectIsAStructureChange()
        {
            var a = Build("A", SchSheet.Create(null));
            var b = Build("B", SchSheet.Create(null));
            var options = ProjectOptions.CreateDefaultProjectOptions();
            var before = Creator(options, a);
            var after = Creator(options, a, b);

            // Compare takes the newer structure and schematics first. The sheet added in after
            // sets eSchematicsAdded, and the result shares at least one flag with the Structure
            // mask. Comparing a structure with itself gives None.
            var differences = ProjectStructuresComparator.Compare(after.Structure, before.Structure, after.Project.Schematics, before.Project.Schematics);

            Assert.True(differences.HasFlag(ProjectStructuresDifferences.eSchematicsAdded));
            Assert.NotEqual(ProjectStructuresDifferences.None, differences & ProjectStructuresDifferences.Structure);
            Assert.Equal(ProjectStructuresDifferences.None,
                ProjectStructuresComparator.Compare(after.Structure, after.Structure, after.Project.Schematics, after.Project.Schematics));
        }
    }
}
