/*
 * Tests for the core schematic layer, run against an Autofac container built once from the model
 * registrations plus host objects for the server module, analytics and text measuring. They cover
 * virtual parameters added to components by designator, and the connections and pin counts that
 * SchematicBuilder.Build fills in for a sheet. They also cover fast cross-select replacing a
 * sheet's selection with the named components.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using EDP.Common.Notifications;
using Interop;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Core.VirtualParameters;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Utils.CrossSelect;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.DataModel.Objects;
using rt_basic;
using Melnotro.Sch.Layer2Base.Design;
using RT_ClientServerInterface;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace Sch.Tests
{
    public class SchCoreTests
    {
        /// <summary>
        /// Built once in the static constructor and shared by every test in the class.
        /// </summary>
        private static readonly IContainer Container;

        static SchCoreTests()
        {
            // ??= keeps a client that another test class already set, so both work with the same
            // host object.
            DXP.GlobalVars.Client ??= HostObject.Create<IClient>();
            var builder = new ContainerBuilder();
            ModelContext.Init(builder);
            builder.RegisterInstance(HostObject.Create<IServerModule>()).As<IServerModule>();
            builder.RegisterInstance(HostObject.Create<RT_AnalyticsSch.IAnalyticsSch>()).As<RT_AnalyticsSch.IAnalyticsSch>();
            // Text is measured by the WPF painter, which does not run here.
            builder.RegisterInstance(HostObject.Create<IStringSizeCalculator>()).As<IStringSizeCalculator>();
            Container = builder.Build();
        }

        /// <summary>
        /// xUnit makes a new instance for each test, so the shared container is set again before
        /// every test.
        /// </summary>
        public SchCoreTests()
        {
            IoCProvider.SetContainer(Container);
        }

        /// <summary>
        /// Creates a component through the objects factory and gives its designator the text passed
        /// in. The component is not yet placed on any sheet.
        /// </summary>
        private static SchComponent NewComponent(string designator)
        {
            var component = (SchComponent)ObjectsFactory.Instance.CreateObjectById(TObjectId.eComponent);
            component.GetState_Designator().SetState_Text(designator);
            return component;
        }

        /// <summary>
        /// Wraps the component's data object in a Part with a fresh id and no pins, which is what
        /// the virtual parameter manager looks up.
        /// </summary>
        private static Part PartOf(SchComponent component) =>
            new Part(Layer2Id.Create(), (ISchDataComponent)((IDataObjectOwner)component).GetDataObject(), new List<Pin>());

        private class PartsByName : IGetObjectsByPhysicalName
        {
            public List<Part> Parts = new List<Part>();
            /// <summary>
            /// Designators are matched with ==, so the lookup is case-sensitive. No connection
            /// links are ever returned.
            /// </summary>
            public IEnumerable<Part> GetPartsByPhysicalName(string physicalName) => Parts.Where(p => p.Designator == physicalName);
            public IEnumerable<ConnectionLink> GetConnectionLinksByPhysicalName(string physicalName) => Enumerable.Empty<ConnectionLink>();
        }

        [Fact]
        public void VirtualParameterOfAComponentIsShownHiddenAndCleared()
        {
            var u1 = NewComponent("U1");
            var u2 = NewComponent("U2");
            var parts = new PartsByName { Parts = { PartOf(u1), PartOf(u2) } };
            var manager = new VirtualParametersManager(() => parts, id => null);

            // Only the part whose designator is U1 gets a virtual parameter, and it starts
            // visible. U2 is left with none.
            manager.AddComponentVirtualParameter("U1", "3.3V", 0x0000FF);
            Assert.False(u1.GetVirtualParameter().GetState_IsHidden());
            Assert.Null(u2.GetVirtualParameter());

            // Showing with false hides the parameter. Clearing then removes it, so the getter
            // returns null.
            manager.ShowComponentsVirtualParameters(false, null);
            Assert.True(u1.GetVirtualParameter().GetState_IsHidden());

            manager.ClearVirtualParameters();
            Assert.Null(u1.GetVirtualParameter());
        }

        /// <summary>
        /// Builds a wire with the given unique id and its vertices in the order given.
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
        public void AWireEndingOnAnotherWiresMiddleGivesTheSheetAJunctionOfThree()
        {
            var sheet = SchSheet.Create(null);
            var sheetData = (SchDataSheet)((IDataObjectOwner)sheet).GetDataObject();
            sheetData.SetUniqueId("SHEETAAA");
            // The first wire runs from (0,0) to (200,0). The second stands up from its middle at
            // (100,0) to (100,100).
            sheetData.Add(Wire("WIREAAAA", (0, 0), (200, 0)));
            sheetData.Add(Wire("WIREBBBB", (100, 0), (100, 100)));

            SchematicBuilder.Build("/tmp/Junctions.SchDoc", sheetData, new IdGenerator(), SchematicDataState.Open);

            var connections = (ConnectionsArray)sheet.GetState_WireConnections();
            // After Build, the connection at the shared point (100,0) counts three objects, while
            // the second wire's free end at (100,100) counts one.
            Assert.Equal(3, connections.GetConnectionAt(new TLocation { X = 100, Y = 0 }).GetState_ObjectsCount());
            Assert.Equal(1, connections.GetConnectionAt(new TLocation { X = 100, Y = 100 }).GetState_ObjectsCount());
        }

        [Fact]
        public void BuildingASheetCountsThePinsOfEachChangedComponent()
        {
            var sheet = SchSheet.Create(null);
            var sheetData = (SchDataSheet)((IDataObjectOwner)sheet).GetDataObject();
            sheetData.SetUniqueId("SHEETAAA");
            var component = NewComponent("U1");
            foreach (var (id, y) in new[] { ("PINAAAAA", 0), ("PINBBBBB", 100) })
            {
                var pin = (SchPin)ObjectsFactory.Instance.CreateObjectById(TObjectId.ePin);
                ((IDataObjectOwner)pin).GetDataObject().SetUniqueId(id);
                pin.SetState_Location(new TLocation { X = 0, Y = y });
                component.AddSchObject(pin);
            }
            sheet.AddSchObject(component);
            // The raw pin count is still 0 after the two pins are added. It becomes 2 only once
            // Build has run over the sheet.
            Assert.Equal(0, component.GetAllPinCountRaw());

            SchematicBuilder.Build("/tmp/Pins.SchDoc", sheetData, new IdGenerator(), SchematicDataState.Open);

            Assert.Equal(2, component.GetAllPinCountRaw());
        }

        [Fact]
        public void FastCrossSelectSelectsTheNamedComponentsInEachOpenSheet()
        {
            // The data model helper is set on the global instance. It hands out a view notifier
            // and a selection filter that allows every selection.
            var helper = HostObject.Create<RT_SchDataModel.ISchDataModelHelper>();
            HostObject.Answer(helper, "Document_CreateViewNotifier", HostObject.Create<IViewNotifier>());
            var selectionFilter = HostObject.Create<ISch_SelectionFilter>();
            HostObject.Answer(selectionFilter, "IsSelectionAllowed", true);
            HostObject.Answer(helper, "Document_CreateSelectionFilter", selectionFilter);
            SchDataModel.Instance.SetHelper(helper);
            var sheet = (SchSheet)ObjectsFactory.Instance.CreateObjectById(TObjectId.eSheet);
            var u1 = NewComponent("U1");
            var u2 = NewComponent("U2");
            sheet.AddSchObject(u1);
            sheet.AddSchObject(u2);
            sheet.GetState_SelectedObjects().Add(u1);

            // The open document reports the sheet's file name and returns the sheet as its data.
            // The server module resolved from the container lists it as its only document, and the
            // client finds it by that path.
            var serverDocument = HostObject.Create<IServerDocument>(typeof(ISCH_DocumentInterface));
            HostObject.Answer(serverDocument, "GetFileName", @"C:\P\Sheet1.SchDoc");
            HostObject.Answer(serverDocument, "GetIData", sheet);
            var server = IoCProvider.Resolve<IServerModule>();
            HostObject.Answer(server, "GetDocumentCount", 1);
            HostObject.Answer(server, "GetDocuments", serverDocument);
            HostObject.Answer(DXP.GlobalVars.Client, "GetDocumentByPath", args => (string)args[0] == @"C:\P\Sheet1.SchDoc" ? serverDocument : null);
            var crossSelectList = new SchCrossSelectList();
            // The list names u2 in lower case with true and U1 with false. Afterwards only U2 is
            // selected, so the designator match ignores case and the earlier selection of U1 is
            // gone.
            crossSelectList.AddItem("Part", "u2", true);
            crossSelectList.AddItem("Part", "U1", false);
            var notification = HostObject.Create<IFastCrossSelectNotification>();
            HostObject.Answer(notification, "GetCrossSelectList", crossSelectList);

            DataModelUtils.Instance.ProcessFastCrossSelectNotification(notification);

            var selected = sheet.GetState_SelectedObjects();
            Assert.Equal(1, selected.Count());
            Assert.Same(u2, selected.At(0));
        }
    }
}
