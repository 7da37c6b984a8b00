/*
 * Tests the connector list of a harness layout connection point's data object. Host objects are
 * built so that their pin and connector edits land in plain collections the test can read: each
 * connector entry keeps its pin ids in a HashSet, and the point keeps its entries in a list.
 * AddConnector appends an empty entry, and RemoveConnector drops every entry with the given id.
 * The tests cover how connectors and pins are named, sorted and selected, which objects are
 * offered as connectors, and when a pin choice is written back to the entry.
 */
using System.Collections.Generic;
using System.Linq;
using Interop;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnector;
using Rt_Schematic;
using Xunit;

namespace HarnessProperties.Tests
{
    public partial class HarnessPropertyProviderTests
    {
        /// <summary>A host iterator that yields the given objects in order.</summary>
        private static ISch_Iterator Iterator(params ISch_BasicContainer[] objects)
        {
            var iterator = HostObject.Create<ISch_Iterator>();
            var next = 0;
            // FirstSchObject resets the position to 1, so each walk starts over; NextSchObject
            // returns null past the end, and an empty iterator returns null at once.
            HostObject.Answer(iterator, "FirstSchObject", a => { next = 1; return objects.FirstOrDefault(); });
            HostObject.Answer(iterator, "NextSchObject", a => next < objects.Length ? objects[next++] : null);
            return iterator;
        }

        private static ISch_HarnessPin Pin(string designator, bool hidden = false)
        {
            var pin = HostObject.Create<ISch_HarnessPin>();
            HostObject.Answer(pin, "GetState_Designator", designator);
            // A pin's unique id is "PIN" plus its designator, so pin "2" is "PIN2", the form the
            // connector entries store.
            HostObject.Answer(pin, "GetState_UniqueId", "PIN" + designator);
            HostObject.Answer(pin, "GetState_IsHidden", hidden);
            return pin;
        }

        private static ISch_HarnessComponent Component(string uniqueId, string designator, params ISch_HarnessPin[] pins)
        {
            var component = HostObject.Create<ISch_HarnessComponent>();
            HostObject.Answer(component, "GetState_UniqueId", uniqueId);
            HostObject.Answer(component.GetState_SchDesignator(), "GetState_Text", designator);
            // Each SchIterator_Create call gets a fresh iterator over the same pins.
            HostObject.Answer(component, "SchIterator_Create", a => Iterator(pins));
            return component;
        }

        /// <summary>A connector entry of a connection point: the connected object's id and its connected pins.</summary>
        private static ISch_HarnessLayoutConnectionPointConnector ConnectorEntry(string uniqueId, HashSet<string> pinIds)
        {
            var entry = HostObject.Create<ISch_HarnessLayoutConnectionPointConnector>();
            HostObject.Answer(entry, "GetState_UniqueId", uniqueId);
            HostObject.Answer(entry, "GetState_PinsCount", a => pinIds.Count);
            HostObject.Answer(entry, "GetState_PinId", a => pinIds.ElementAt((int)a[0]));
            // AddPin and RemovePin edit the caller's set, so a test can see exactly when the data
            // object writes its pin choice back.
            HostObject.Answer(entry, "AddPin", a => pinIds.Add((string)a[0]));
            HostObject.Answer(entry, "RemovePin", a => pinIds.Remove((string)a[0]));
            return entry;
        }

        /// <summary>A connection point over its connector entries; the host adds and removes entries by the connected object's id.</summary>
        private static SchHarnessLayoutConnectionPointDataObject ConnectionPoint(ISch_Document document, params ISch_HarnessLayoutConnectionPointConnector[] connectors)
        {
            var entries = connectors.ToList();
            var point = HostObject.Create<ISch_HarnessLayoutConnectionPoint>(typeof(ISch_ParametrizedGroup));
            HostObject.Answer(point, "GetState_ObjectId", (TObjectId)85);
            HostObject.Answer(point, "GetState_OwnerSchDocument", document);
            HostObject.Answer(point, "GetState_ConnectorsCount", a => entries.Count);
            HostObject.Answer(point, "GetState_Connector", a => entries[(int)a[0]]);
            HostObject.Answer(point, "AddConnector", a => { var entry = ConnectorEntry((string)a[0], new HashSet<string>()); entries.Add(entry); return entry; });
            HostObject.Answer(point, "RemoveConnector", a => entries.RemoveAll(e => e.GetState_UniqueId() == (string)a[0]));
            var dataObject = (SchHarnessLayoutConnectionPointDataObject)Provider().CreateDataObjectFromExternalObject(point);
            // Initialize runs right after creation, so the returned object has already read the
            // point's connector entries.
            dataObject.Initialize();
            return dataObject;
        }

        [Fact]
        public void AConnectionPointListsItsConnectorsWithTheirPinsAndWritesThePinChoiceBackWhenTheListCloses()
        {
            // Pins are registered as 10, 2, 1 and a hidden 3, with only PIN2 connected.
            var j1 = Component("C1", "J1", Pin("10"), Pin("2"), Pin("1"), Pin("3", hidden: true));
            var document = HostObject.Create<ISch_Document>();
            HostObject.Answer(document, "SchIterator_Create", a => Iterator(j1));
            var j1Pins = new HashSet<string> { "PIN2" };

            var dataObject = ConnectionPoint(document, ConnectorEntry("C1", j1Pins), ConnectorEntry("GONE", new HashSet<string>()));

            var connectors = dataObject.Connectors.Cast<SchHarnessConnectionPointConnectorWrapper>().ToList();
            // The "GONE" entry matches no object in the document, so it is shown as "Choose
            // Object".
            Assert.Equal(new[] { "J1", "Choose Object" }, connectors.Select(c => c.ConnectorName));
            var j1Connector = connectors[0];
            // Pins are ordered by number, giving 1, 2, 10 rather than the string order 1, 10, 2,
            // and the hidden pin 3 is left out.
            Assert.Equal(new[] { "1", "2", "10" }, j1Connector.Pins.Select(p => p.PinName));
            Assert.Equal("2", j1Connector.SelectedPins);
            // Select all is null while only some of the pins are chosen.
            Assert.Null(j1Connector.SelectAllPins.IsSelected);
            Assert.Equal("No pins", connectors[1].SelectedPins);

            // Select all marks every pin at once, but the entry still holds only PIN2 until the
            // combo box's closed command writes the choice back.
            j1Connector.SelectAllPins.IsSelected = true;
            Assert.Equal("1,2,10", j1Connector.SelectedPins);
            Assert.Equal(new[] { "PIN2" }, j1Pins);
            j1Connector.SelectingComponentPinsForConnectionPointComboBoxClosedCommand.Execute(null);
            Assert.Equal(new[] { "PIN1", "PIN10", "PIN2" }, j1Pins.OrderBy(p => p));

            // Setting a single pin to null reads back false, and select all returns to null
            // because the pins are now partly chosen.
            j1Connector.Pins[0].IsSelected = null;
            Assert.False(j1Connector.Pins[0].IsSelected);
            Assert.Null(j1Connector.SelectAllPins.IsSelected);
            j1Connector.SelectAllPins.IsSelected = false;
            // Clearing every pin shows "None", while the connector with no matching object showed
            // "No pins".
            Assert.Equal("None", j1Connector.SelectedPins);
        }

        [Fact]
        public void TheConnectorChoiceOffersTheDocumentsFreeObjectsAndTheCurrentOne()
        {
            var j1 = Component("C1", "J1", Pin("1"));
            var j2 = Component("C2", "J2");
            var j3 = Component("C3", "J3");
            var splice = HostObject.Create<ISch_HarnessSpliceData>();
            HostObject.Answer(splice, "GetState_UniqueId", "S1");
            HostObject.Answer(splice, "GetState_Designator", "SP1");
            var otherObject = HostObject.Create<ISch_BasicContainer>();
            var document = HostObject.Create<ISch_Document>();
            // The document walks J1, an object that is neither a component nor a splice, J2, the
            // splice SP1 and J3.
            HostObject.Answer(document, "SchIterator_Create", a => Iterator(j1, otherObject, j2, splice, j3));

            var dataObject = ConnectionPoint(document, ConnectorEntry("C1", new HashSet<string>()), ConnectorEntry("C2", new HashSet<string>()));
            var j1Connector = dataObject.Connectors.Cast<SchHarnessConnectionPointConnectorWrapper>().First();

            // J1 stays on offer as the current choice and the splice is shown by its designator.
            // J2 is left out because the second connector already uses it, and the other object is
            // skipped.
            Assert.Equal(new[] { "J1", "SP1", "J3" }, j1Connector.AvailableConnectors.Select(c => c.ConnectorName));
            Assert.Equal(new[] { "C1", "C2" }, dataObject.GetAlreadyAssignedConnectorIds());

            // Another object for the first connector: it keeps its place in the list.
            j1Connector.ConnectorId = "C3";
            // The ids now come out as C2, C3, the order of the point's entries after C1's entry is
            // removed and one for C3 is appended.
            Assert.Equal(new[] { "C2", "C3" }, dataObject.GetAlreadyAssignedConnectorIds());
            Assert.Equal(new[] { "J3", "J2" }, dataObject.Connectors.Cast<SchHarnessConnectionPointConnectorWrapper>().Select(c => c.ConnectorName));
        }

        [Fact]
        public void ObjectsChosenInTheDialogAreConnectedWithAllTheirPins()
        {
            var j4 = Component("C4", "J4", Pin("A"), Pin("B"));
            var document = HostObject.Create<ISch_Document>();
            HostObject.Answer(document, "SchIterator_Create", a => Iterator(j4));
            var dataObject = ConnectionPoint(document);
            Assert.Empty(dataObject.Connectors);

            // The chosen object is added as a new connector entry with all of its pins selected,
            // so J4 shows "A,B".
            dataObject.AddMultipleConnections(new[] { "C4" });

            var added = Assert.IsType<SchHarnessConnectionPointConnectorWrapper>(Assert.Single(dataObject.Connectors));
            Assert.Equal("J4", added.ConnectorName);
            Assert.Equal("A,B", added.SelectedPins);
        }
    }
}
