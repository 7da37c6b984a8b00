/*
 * Builds a two-sheet project from engine objects through the SchDesign helpers, then runs the
 * whole signal pipeline: project structure, hierarchies with annotations, and
 * GlobalSignalsCreator. It checks how a net running through same-named ports on two sheets is
 * named, with and without ports allowed to name nets. Two further tests cover pieces the creator
 * uses: the manager that tracks visited objects per bus signal, and the generator of automatic net
 * names.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Basic;
using Interop;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Data.Project.Annotation;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using Melnotro.Sch.SignalCreator.Signals;
using rt_basic;
using SCHInterfaces;
using RT_ClientServerInterface;
using Rt_Schematic;
using RT_Workspace;
using Xunit;
using static Sch.Tests.SchDesign;

namespace Sch.Tests
{
    /// <summary>
    /// The signal creator (part 062) traces the nets of a design built by the schematic core (055)
    /// and names them.
    /// </summary>
    public class SignalNameTests
    {
        public SignalNameTests()
        {
            IoCProvider.SetContainer(Container);
        }

        /// <summary>A port joining wires at its left end (x, y) and its right end (x + 200, y).</summary>
        private static SchPort Port(string name, int x, int y)
        {
            var port = Create<SchPort>(TObjectId.ePort);
            port.SetState_Name(name);
            port.SetState_Style(TPortArrowStyle.eRight);
            port.SetState_Location(At(x, y));
            port.SetState_Width(200);
            return port;
        }

        private static SchematicData Schematic(string path, ProjectData project, params ISch_BasicContainer[] objects)
        {
            var sheet = Create<SchSheet>(TObjectId.eSheet);
            foreach (var schObject in objects)
            {
                sheet.AddSchObject(schObject);
            }

            var dataSheet = (ISchDataSheet)((IDataObjectOwner)sheet).GetDataObject();
            // Every sheet draws its ids from the project's one IdGenerator rather than from a new
            // generator each.
            return SchematicBuilder.Build(path, dataSheet, project.IdGenerator, SchematicDataState.Complete).GetSchematicData();
        }

        /// <summary>
        /// Only the first flag varies between runs. Every other option is fixed, including the
        /// separator _ and the channel format string.
        /// </summary>
        private static ProjectOptions Options(bool allowPortsToNameNets) =>
            new ProjectOptions(allowPortsToNameNets, true, false, false, false, false, false, false, TFlattenMode.PROJECT_REUSE_BLOCKS,
                TChannelRoomNamingStyle.cChannelRoomNamingStyle_BottomNumeric, "_", "$Component_$RoomName", false,
                new ProjectClassGenOptions(), new DocumentsOptions(), new LibraryUpdateOptions(), new ErrorReportingOptions(),
                new ERCConnectionMatrix(), false, false, new List<SheetFolderInfo>(), new List<SheetFolderInfo>(),
                new Dictionary<string, string>(), new Dictionary<string, string>(), default, default, default, false, false,
                new List<DifferentialPairSuffix>(), 0);

        [Theory]
        [InlineData(true, "DATA")]
        [InlineData(false, "NetR2_1")]
        public void TwoSheetsJoinedByAPortCompileToOneNetNamedByThePortOrElseByAPin(bool allowPortsToNameNets, string expectedName)
        {
            var project = new ProjectData(new IdGenerator(), HostObject.Create<IProjectContainer>(), "/Design/Board.PrjPcb");
            // Top: U1-1 wired to port DATA (each port has a wire at both ends); U1-2 wired to R1-1 with no label.
            var top = Schematic("/Design/Top.SchDoc", project,
                Component("U1", ("1", 0, 0), ("2", 0, 1000)),
                Wire(At(100, 0), At(500, 0)),
                Port("DATA", 500, 0),
                Wire(At(700, 0), At(800, 0)),
                Component("R1", ("1", 1000, 1000)),
                Wire(At(100, 1000), At(1100, 1000)));
            // Bottom: R2-1 wired to a port DATA too.
            var bottom = Schematic("/Design/Bottom.SchDoc", project,
                Component("R2", ("1", 0, 0)),
                Wire(At(100, 0), At(500, 0)),
                Port("DATA", 500, 0),
                Wire(At(700, 0), At(800, 0)));
            // Both sheets must be in the project before the structure is built from
            // project.Schematics.
            project.AddSchematicIfNotExists(top);
            project.AddSchematicIfNotExists(bottom);
            var options = Options(allowPortsToNameNets);
            var structure = new ProjectStructureBuilder(project.Schematics, options).Build();
            var annotations = new Annotations(new AnnotationDataContainer());
            // The annotations start from an empty data container, and the same object is shared by
            // the hierarchies and the creator.
            var hierarchies = HierarchyBuilder.Build(project, structure, options, annotations);
            var creator = new GlobalSignalsCreator(project, structure, hierarchies, options, annotations, HostObject.Create<IOriginalProjectProvider>());

            var u1 = top.GetCoreObjectsByType<Part>().Single(part => part.Designator == "U1");
            // Pin 1 of U1 reaches the DATA port on Top, and the DATA port on Bottom reaches R2-1.
            // So one signal holds U1-1, R2-1 and both ports. When ports may name nets it is called
            // DATA; otherwise its name, NetR2_1, is taken from pin 1 of R2.
            var data = creator.CreateSignal(u1.GetPins().Single(pin => pin.Designator == "1"), HierarchyPath.Empty);
            var unnamed = creator.CreateSignal(u1.GetPins().Single(pin => pin.Designator == "2"), HierarchyPath.Empty);

            Assert.Equal(expectedName, data.FullNameInfo.FullName);
            Assert.Equal(new[] { "R2-1", "U1-1" }, data.GetPins(false).Select(pin => pin.PartDesignator + "-" + pin.PinName).OrderBy(name => name));
            Assert.Equal(2, data.Objects.OfType<PortInfo>().Count());
            Assert.Equal(2, unnamed.GetPins(false).Count);
            // U1-2 and R1-1 share a plain wire with no label or port, so that net is also named
            // from a pin, here NetR1_1.
            Assert.Equal("NetR1_1", unnamed.FullNameInfo.FullName);
        }

        [Fact]
        public void AVisitedBusLabelIsAnotherObjectForEachBusSignalAndEveryPassReusesTheFirstInstance()
        {
            var label = new NetLabel(Layer2Id.Create(), new Melnotro.Sch.Layer2Base.Design.Geometry.Point(0, 0), "D[0..7]");
            var manager = new VisitedObjectsManager();

            // A visit counts once per object, path and bus signal index. The repeat at index 0 is
            // refused, while index 1 of the same label is new.
            Assert.True(manager.Visit(TObjectId.eNetLabel, label, HierarchyPath.Empty, 0));
            Assert.False(manager.Visit(TObjectId.eNetLabel, label, HierarchyPath.Empty, 0));
            Assert.True(manager.Visit(TObjectId.eNetLabel, label, HierarchyPath.Empty, 1));
            var first = manager.GetVisitedObjects().Single(visited => visited.BusSignalIndex == 0);
            // Clear forgets the visits, but visiting again yields the same instance recorded in
            // the first pass, so the manager reuses its objects instead of making new ones.
            manager.Clear();

            Assert.True(manager.Visit(TObjectId.eNetLabel, label, HierarchyPath.Empty, 0));
            Assert.Same(first, manager.GetVisitedObjects().Single());
        }

        [Fact]
        public void AutogeneratedNamesStayPendingUntilConfirmedAndThenBelongToTheirConnectionLink()
        {
            var link = Layer2Id.Create();
            var global = new ConnectionNameGenerator(SignalRange.eGlobal, null);

            // Asking for a link's name only proposes it, so the next name is still N000-1 until
            // the use is confirmed. After confirming, a new link gets N000-2 and the first link
            // keeps N000-1. The local generator's first name has the form N00001.
            Assert.Equal("N000-1", global.GetAutogeneratedName(link, HierarchyPath.Empty));
            Assert.Equal("N000-1", global.GetNextAutogeneratedName());
            global.ConfirmUseOfAutogeneratedName(link, HierarchyPath.Empty, true);
            Assert.Equal("N000-2", global.GetAutogeneratedName(Layer2Id.Create(), HierarchyPath.Empty));
            Assert.Equal("N000-1", global.GetAutogeneratedName(link, HierarchyPath.Empty));
            Assert.Equal("N00001", new ConnectionNameGenerator(SignalRange.eLocal, null).GetNextAutogeneratedName());
        }
    }
}
