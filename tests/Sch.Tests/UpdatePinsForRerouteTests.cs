/*
 * Builds a sheet holding one component with one pin and one horizontal wire, then moves the pin in
 * the component's data. It then runs the routing-free command manager's pin update and reroute and
 * checks the wire and the pin in the schematic data. The pin sits at (80, 100) with length 20: a
 * wire starting at (100, 100) is joined to it, and one starting at (100, 200) starts out
 * unconnected.
 */
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
using Xunit;

namespace Sch.Tests
{
    public class UpdatePinsForRerouteTests
    {
        private static (SchematicBuilder builder, SchDataComponent component, SchDataPin pin) PartWithPinAndWire((int X, int Y) wireEnd)
        {
            var sheet = new SchDataSheet(null, TObjectId.eSheet);
            sheet.SetDefault(TUnitSystem.eUnitSystem_Englsh);
            sheet.SetUniqueId("SHEETAAA");
            var component = new SchDataComponent(null, TObjectId.eComponent);
            component.SetUniqueId("PARTAAAA");
            var pin = new SchDataPin(null, TObjectId.ePin);
            pin.SetUniqueId("PINAAAAA");
            pin.SetLocation(new TLocation { X = 80, Y = 100 });
            pin.SetPinLength(20);
            component.Add(pin);
            sheet.Add(component);
            var wire = new SchDataWire(null, TObjectId.eWire);
            wire.SetUniqueId("WIREAAAA");
            // The wire runs from wireEnd to the right as far as x = 300, at the same height. Its
            // first vertex is the end that meets the pin.
            wire.GetVertices().Add(new TLocation { X = wireEnd.X, Y = wireEnd.Y });
            wire.GetVertices().Add(new TLocation { X = 300, Y = wireEnd.Y });
            sheet.Add(wire);
            // The data objects are returned along with the builder so a test can move the pin
            // after the build and then update from it.
            return (SchematicBuilder.Build("/tmp/Sheet1.SchDoc", sheet, new IdGenerator(), SchematicDataState.Open), component, pin);
        }

        private static void UpdatePins(SchematicBuilder builder, SchDataComponent component)
        {
            // SetObjects limits the update to the given component. StoreL2Changes runs after the
            // update and before the tests read GetSchematicData.
            var manager = new CommandManagerWithoutRouting(builder, null, true);
            manager.SetObjects(new ISchDataObject[] { component });
            manager.UpdatePinsAndReroute();
            manager.StoreL2Changes();
        }

        [Fact]
        public void APinMovedInThePartDataTakesTheEndOfItsWireAlong()
        {
            var (builder, component, pin) = PartWithPinAndWire((100, 100));
            // Only the pin's y changes, by 40, so its end moves from (100, 100) to (100, 140).
            pin.SetLocation(new TLocation { X = 80, Y = 140 });

            UpdatePins(builder, component);

            var wire = builder.GetSchematicData().GetObject<Connection>(new Layer2Id("WIREAAAA"));
            Assert.Equal(new Point(100, 140), wire.GetJunctions().Single(j => j.PinId == new Layer2Id("PINAAAAA")).Location);
            // The wire's far end stays at (300, 100); only the end tied to the pin moves.
            Assert.Equal(new Point(300, 100), wire.GetJunctions().Last().Location);
        }

        [Fact]
        public void AnUnconnectedPinMovedOntoAWireEndIsJoinedToTheWire()
        {
            var (builder, component, pin) = PartWithPinAndWire((100, 200));
            Assert.False(builder.GetSchematicData().GetCoreObject<Pin>(new Layer2Id("PINAAAAA")).HasConnection());
            // Moving the pin down by 100 puts its end on the wire's free end at (100, 200).
            pin.SetLocation(new TLocation { X = 80, Y = 200 });

            UpdatePins(builder, component);

            Assert.Equal(new Layer2Id("WIREAAAA"), builder.GetSchematicData().GetCoreObject<Pin>(new Layer2Id("PINAAAAA")).GetConnectionId());
        }
    }
}
