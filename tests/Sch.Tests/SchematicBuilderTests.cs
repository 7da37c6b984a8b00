/*
 * Tests how SchematicBuilder turns a data sheet into connectivity: wires, pins, labels, ports and
 * harness entries become nets and empty nets. ProcessObjectsSynchronized then applies a
 * SchProcessAction of deletions or updates to the built schematic. Sheets are assembled from data
 * objects with fixed unique ids, which become the Layer2Id values the assertions look up. Two
 * tests instead go through engine objects from SchDesign with the port-end updater, or through
 * variant replication.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Model.ScrapCompile;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Layer2Base.Design;
using rt_basic;
using Rt_Schematic;
using RT_Workspace;
using Xunit;

namespace Sch.Tests
{
    public class SchematicBuilderTests
    {
        private static SchDataSheet NewSheet()
        {
            var sheet = new SchDataSheet(null, TObjectId.eSheet);
            // SetDefault fills in the sheet's default values in English units.
            sheet.SetDefault(TUnitSystem.eUnitSystem_Englsh);
            sheet.SetUniqueId("SHEETAAA");
            return sheet;
        }

        /// <summary>
        /// Vertices are added in the given order, so the last point is vertex 2 for a two-point
        /// wire, which the move test relies on.
        /// </summary>
        private static SchDataWire Wire(string id, params (int X, int Y)[] points)
        {
            var wire = new SchDataWire(null, TObjectId.eWire);
            wire.SetUniqueId(id);
            foreach (var point in points)
            {
                wire.GetVertices().Add(new TLocation { X = point.X, Y = point.Y });
            }
            return wire;
        }

        [Fact]
        public void TwoWiresMeetingAtAPointAndTheirNetLabelBuildOneNet()
        {
            var sheet = NewSheet();
            sheet.Add(Wire("WIREAAAA", (100, 100), (300, 100)));
            sheet.Add(Wire("WIREBBBB", (300, 100), (300, 300)));
            // WIRECCCC touches neither other wire, so it forms a net of its own.
            sheet.Add(Wire("WIRECCCC", (600, 600), (700, 600)));
            var label = new SchDataNetLabel(null, TObjectId.eNetLabel);
            label.SetUniqueId("LABELAAA");
            label.SetText("VCC");
            // (200,100) lies on WIREAAAA between its ends (100,100) and (300,100).
            label.SetLocation(new TLocation { X = 200, Y = 100 });
            sheet.Add(label);

            var schematic = SchematicBuilder.Build("/tmp/Sheet1.SchDoc", sheet, new IdGenerator(), SchematicDataState.Open).GetSchematicData();

            var links = schematic.GetConnectionLinksByType(ConnectionType.eNet).ToList();
            // Two nets: A and B joined at (300,100), and C alone.
            Assert.Equal(2, links.Count);
            Assert.Equal(new[] { new Layer2Id("WIREAAAA"), new Layer2Id("WIREBBBB") },
                links.Single(link => link.GetConnectionsIds().Count() == 2).GetConnectionsIds().OrderBy(id => id.ToString()));
            // The label joins only the wire it sits on, not B, even though both wires are in one
            // net.
            Assert.Equal(new[] { new Layer2Id("WIREAAAA") }, schematic.GetObject<NetLabel>(new Layer2Id("LABELAAA")).GetConnectionsIds());
            Assert.Single(schematic.GetNetLabelsCollector().GetOccurrences("VCC"));
        }

        [Fact]
        public void APinAtAWireEndIsJoinedToItUntilTheWireIsDeleted()
        {
            var sheet = NewSheet();
            var component = new SchDataComponent(null, TObjectId.eComponent);
            component.SetUniqueId("PARTAAAA");
            var pinData = new SchDataPin(null, TObjectId.ePin);
            pinData.SetUniqueId("PINAAAAA");
            // The pin starts at (80,100); the test expects its length-20 end to meet the wire's
            // start at (100,100).
            pinData.SetLocation(new TLocation { X = 80, Y = 100 });
            pinData.SetPinLength(20);
            component.Add(pinData);
            sheet.Add(component);
            var wire = Wire("WIREAAAA", (100, 100), (300, 100));
            sheet.Add(wire);

            var builder = SchematicBuilder.Build("/tmp/Sheet1.SchDoc", sheet, new IdGenerator(), SchematicDataState.Open);
            var pinId = new Layer2Id("PINAAAAA");
            Assert.Equal(new Layer2Id("WIREAAAA"), builder.GetSchematicData().GetCoreObject<Pin>(pinId).GetConnectionId());

            var action = new SchProcessAction();
            action.DeleteObject(wire);
            // Applies the deletion to the built schematic; the pin must lose its connection rather
            // than keep the removed wire's id.
            builder.ProcessObjectsSynchronized(action);

            Assert.Null(builder.GetSchematicData().GetObject(new Layer2Id("WIREAAAA")));
            Assert.False(builder.GetSchematicData().GetCoreObject<Pin>(pinId).HasConnection());
        }

        [Fact]
        public void AWireEndMovedOffAPinLeavesThatPinUnjoinedAndThePinAtTheOtherEndJoined()
        {
            var sheet = NewSheet();
            // The pins end at (100,100) and (300,100), the two ends of the wire added below.
            foreach (var (part, pin, x) in new[] { ("PARTAAAA", "PINAAAAA", 80), ("PARTBBBB", "PINBBBBB", 280) })
            {
                var component = new SchDataComponent(null, TObjectId.eComponent);
                component.SetUniqueId(part);
                var pinData = new SchDataPin(null, TObjectId.ePin);
                pinData.SetUniqueId(pin);
                pinData.SetLocation(new TLocation { X = x, Y = 100 });
                pinData.SetPinLength(20);
                component.Add(pinData);
                sheet.Add(component);
            }
            var wire = Wire("WIREAAAA", (100, 100), (300, 100));
            sheet.Add(wire);
            var builder = SchematicBuilder.Build("/tmp/Sheet1.SchDoc", sheet, new IdGenerator(), SchematicDataState.Open);

            // Moves the wire's second vertex off the second pin's end at (300,100). The data
            // object is changed in place and then reported as updated.
            wire.GetVertices().SetLocation(2, new TLocation { X = 300, Y = 200 });
            var action = new SchProcessAction();
            action.UpdateObject(wire);
            builder.ProcessObjectsSynchronized(action);

            var schematic = builder.GetSchematicData();
            Assert.Equal(new Layer2Id("WIREAAAA"), schematic.GetCoreObject<Pin>(new Layer2Id("PINAAAAA")).GetConnectionId());
            // The first end still sits on PINAAAAA, which keeps the wire; PINBBBBB is left with no
            // connection.
            Assert.False(schematic.GetCoreObject<Pin>(new Layer2Id("PINBBBBB")).HasConnection());
        }

        [Fact]
        public void APortPlacedWithTheDefaultStyleAndNoWireSitsOnAnEmptyNetAtEachEndWhereverItMoves()
        {
            var sheet = NewSheet();
            var portData = new SchDataPort(null, TObjectId.ePort);
            // Default port style and no wire; each port end still gets a connection object.
            portData.SetDefault(TUnitSystem.eUnitSystem_Englsh);
            portData.SetUniqueId("PORTAAAA");
            sheet.Add(portData);
            var builder = SchematicBuilder.Build("/tmp/Sheet1.SchDoc", sheet, new IdGenerator(), SchematicDataState.Open);

            portData.SetLocation(new TLocation { X = 500, Y = 500 });
            var action = new SchProcessAction();
            action.UpdateObject(portData);
            builder.ProcessObjectsSynchronized(action);

            var schematic = builder.GetSchematicData();
            var port = schematic.GetObject<Port>(new Layer2Id("PORTAAAA"));
            // Both ends, at the new location, sit on NetEmpty objects.
            Assert.All(new[] { port.GetPin1(), port.GetPin2() }, end => Assert.IsType<NetEmpty>(schematic.GetObject(end.GetConnectionId())));
            // The empty nets the ends had before the move are gone.
            Assert.Equal(2, schematic.GetObjectsByType<Connection>().Count());
        }

        [Fact]
        public void AReuseBlockWhosePartsHaveNoUniqueIdsIsBuiltAndCopied()
        {
            var sheet = NewSheet();
            // Part infos get null unique ids and only their ids within the block, "A" and "B".
            var block = new SchDataReuseBlockInfo("BLOCK1", null, null, null, null, null, null);
            block.GetPartInfoList().Add(new SchDataReuseBlockPartInfo(null, "A"));
            block.GetPartInfoList().Add(new SchDataReuseBlockPartInfo(null, "B"));
            sheet.GetReuseBlockInfoList().Add(block);

            var schematic = SchematicBuilder.Build("/tmp/Sheet1.SchDoc", sheet, new IdGenerator(), SchematicDataState.Open).GetSchematicData();
            // The copy constructor must carry the reuse-block parts over with their block ids.
            var copy = new SchematicData(schematic);

            Assert.Equal(new[] { "A", "B" }, copy.ReuseBlocksInfosContainer.Infos.Single().PartsInfos.Select(part => part.UniqueIdInReuseBlock));
        }

        [Fact]
        public void AHarnessEntryWithAHarnessTypeAndNoWireSitsOnAnEmptyHarness()
        {
            var sheet = NewSheet();
            var connectorData = new SchDataHarnessConnector(null, TObjectId.eHarnessConnector);
            connectorData.SetDefault(TUnitSystem.eUnitSystem_Englsh);
            connectorData.SetUniqueId("HCONAAAA");
            var entryData = new SchDataHarnessEntry(null, TObjectId.eHarnessEntry);
            entryData.SetDefault(TUnitSystem.eUnitSystem_Englsh);
            entryData.SetUniqueId("HENTAAAA");
            entryData.SetName("USB");
            // The test expects a harness type on an entry with no wire to give it an empty harness
            // as its connection.
            entryData.SetHarnessType("USB");
            connectorData.Add(entryData);
            sheet.Add(connectorData);

            var schematic = SchematicBuilder.Build("/tmp/Sheet1.SchDoc", sheet, new IdGenerator(), SchematicDataState.Open).GetSchematicData();

            var entry = schematic.GetCoreObject<HarnessEntry>(new Layer2Id("HENTAAAA"));
            Assert.IsType<SignalHarnessEmpty>(schematic.GetObject(entry.GetConnectionId()));
        }

        [Fact]
        public void APortEndOnALabelledEmptyLinkIsRecalculatedWhenItsConnectionIsAffectedFirst()
        {
            // Uses SchDesign's container and its Create, which gives each engine object a unique
            // id.
            IoCProvider.SetContainer(SchDesign.Container);
            var port = SchDesign.Create<SchPort>(TObjectId.ePort);
            port.SetState_Style(TPortArrowStyle.eRight);
            port.SetState_Location(SchDesign.At(0, 0));
            // A right-style port 200 wide at (0,0), with the label on the same point.
            port.SetState_Width(200);
            var label = SchDesign.Create<SchNetLabel>(TObjectId.eNetLabel);
            label.SetState_Text("A");
            label.SetState_Location(SchDesign.At(0, 0));
            var sheet = SchDesign.Create<SchSheet>(TObjectId.eSheet);
            foreach (var schObject in new ISch_BasicContainer[] { port, label })
            {
                sheet.AddSchObject(schObject);
            }
            var schematic = SchematicBuilder.Build("/tmp/Sheet1.SchDoc", (ISchDataSheet)((IDataObjectOwner)sheet).GetDataObject(), new IdGenerator(), SchematicDataState.Open).GetSchematicData();
            // Building sets the connected end to Up; it is then cleared so that only the updater
            // can set it back.
            Assert.Equal(TPortConnectedEnd.Up, port.GetState_ConnectedEnd());
            port.SetState_ConnectedEnd(TPortConnectedEnd.None);

            // A compile mask over the label's empty connection and the label reports both, the
            // connection first; their link holds only empty connections.
            var coreLabel = schematic.GetObjectsByType<NetLabel>().Single();
            var updatedIds = new List<Layer2Id>();
            // The executor's predicate accepts every id. The ids list the label's connection
            // before the label itself, the order this test covers.
            PortsConnectedEndsUpdater.Update(schematic, new CommandExecutor(schematic, schematic.IdGenerator, id => true),
                new[] { coreLabel.GetConnectionsIds().Single(), coreLabel.Id }, updatedIds.Add);

            Assert.Equal(TPortConnectedEnd.Up, port.GetState_ConnectedEnd());
            // The port is set back to Up and reported exactly once.
            Assert.Equal(new[] { schematic.GetObjectsByType<Port>().Single().Id }, updatedIds);
        }

        [Fact]
        public void APartReplicatedForAVariationTakesItsDesignatorAndIdAndLeavesThePlacedPartAlone()
        {
            var component = new SchDataComponent(null, TObjectId.eComponent);
            component.SetUniqueId("PARTAAAA");
            component.GetDesignator().SetText("R1");
            var pinData = new SchDataPin(null, TObjectId.ePin);
            pinData.SetUniqueId("PINAAAAA");
            component.Add(pinData);
            // A Part around the data component, with no core pins.
            var part = new Part(new Layer2Id("PARTAAAA"), component, new List<Pin>());
            var variant = new ProjectVariant("VARIANT1", "Low", 0);
            // A variation of the Alternate kind carrying designator R5, tied to the variant by its
            // id.
            var variation = new Variation("R5", @"\PARTAAAA", TVariationKind.eVariation_Alternate, "", null, variant.Id);

            var definition = PartDefinitionUtils.ReplicateUsingVariation(part, variation, variant);

            // The replicated id is the part id, "@" and the variant's name: "PARTAAAA@Low".
            Assert.Equal(new Layer2Id("PARTAAAA@Low"), definition.Id);
            Assert.Equal("R5", definition.Designator);
            // The placed part's data keeps R1, so replication does not write into it.
            Assert.Equal("R1", part.SchData.GetDesignator().GetText());
            // Replicated pins get ids of their own, not the placed pin's.
            Assert.NotEqual(new Layer2Id("PINAAAAA"), definition.GetPins().Single().Id);
        }
    }
}
