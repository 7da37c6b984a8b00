/*
 * Tests harness document behaviour that needs no core. It checks the command state for placing a
 * harness wire and the ECO that turns design nets and components into wiring diagram objects. It
 * also checks the grid that lays out new components and the placement commands of the layout
 * drawing. The static constructor installs the container and helper and makes the engine's global
 * objects, which CreateObjectById later copies from. HarnessCoreTests runs this constructor from
 * its own static constructor for the same reason. Design components and nets are host objects
 * whose answers are set per test, so each case states exactly what the ECO sees.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autofac;
using Interop;
using Melnotro.Har.Base;
using Melnotro.Har.LayoutDrawing;
using Melnotro.Har.WiringDiagram;
using Melnotro.Har.WiringDiagram.ECO;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Interfaces.Objects;
using RT_ClientServerInterface;
using RT_SchDataModel;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;
using Xunit;

namespace Harness.Tests
{
    public class HarnessDocumentTests
    {
        private static readonly IContainer Container;

        static HarnessDocumentTests()
        {
            // Keeps a client another test class has already installed and only creates one when
            // there is none.
            DXP.GlobalVars.Client ??= HostObject.Create<IClient>();
            var builder = new ContainerBuilder();
            ModelContext.Init(builder);
            // The host's schematic server, which the engine's command manager reaches for its robot manager.
            builder.RegisterInstance(HostObject.Create<IServerModule>(typeof(IRobotManager), typeof(ISch_ServerInterface)));
            // Text is measured with WPF fonts, which don't load under Mono.
            builder.RegisterInstance(HostObject.Create<IStringSizeCalculator>());
            Container = builder.Build();
            // The schematic core makes the templates that new objects are copied from at start.
            IoCProvider.SetContainer(Container);
            // The helper answers Document_CreateViewNotifier with a view notifier, so documents
            // created later get one from it.
            var helper = HostObject.Create<ISchDataModelHelper>();
            HostObject.Answer(helper, "Document_CreateViewNotifier", HostObject.Create<IViewNotifier>());
            SchDataModel.Instance.SetHelper(helper);
            // Comes last, after the container and helper are installed, since the objects made
            // here come from the same data model.
            ObjectsFactory.Instance.CreateGlobalObjects();
        }

        public HarnessDocumentTests()
        {
            // HarnessCoreTests installs its own container into the same global, so this class's
            // container is put back before each test.
            IoCProvider.SetContainer(Container);
        }

        /// <summary>
        /// A server module named "HarnessCore" that never creates documents itself; the tests
        /// construct their documents directly with it as the owner.
        /// </summary>
        private class Module : DXP.ServerModule
        {
            public Module() : base("HarnessCore") { }

            protected override IServerDocument NewDocumentInstance(string argKind, string argFileName) => null;
        }

        private static HarnessWiringDiagramServerDocument NewDocument() =>
            new HarnessWiringDiagramServerDocument(new Module(), HostObject.Create<IHarnessCoreHelper>(), null, "HarnessWiringDiagram", "diagram.WirDoc");

        [Fact]
        public void PlaceHarnessWireIsOfferedFromAContextMenuOnlyOverAWire()
        {
            var document = NewDocument();
            // Builds a view that reports wiresUnderMenu wires under the context menu and zero for
            // any other object kind. It asks the document for the command state with the given
            // parameters, returns whether the command is enabled and passes back whether it is
            // visible.
            bool State(int wiresUnderMenu, string parameters, out bool visible)
            {
                var view = HostObject.Create<ISCH_GraphicalViewInterface>();
                HostObject.Answer(view, "GetState_ContextMenuObjectsCount", args => (TObjectId)args[0] == TObjectId.WiringDiagramWire ? wiresUnderMenu : 0);
                bool enabled = false, isChecked = false;
                visible = false;
                document.GetState_PlaceHarnessWire(view, new StringBuilder(parameters), ref enabled, ref isChecked, ref visible, new StringBuilder(), new StringBuilder());
                return enabled;
            }

            // Without ContextSensitive the command is enabled and visible even with no wire under
            // the menu. With ContextSensitive=True one wire makes it enabled and visible, and zero
            // wires makes it neither.
            Assert.True(State(0, "", out bool visible) && visible);
            Assert.True(State(1, "ContextSensitive=True", out visible) && visible);
            Assert.False(State(0, "ContextSensitive=True", out visible) || visible);
        }
    
        /// <summary>
        /// A design component whose unique id and unique id name are the same string.
        /// </summary>
        private static IComponent DesignComponent(string uniqueId)
        {
            var component = HostObject.Create<IComponent>();
            HostObject.Answer(component, "DM_UniqueId", uniqueId);
            HostObject.Answer(component, "DM_UniqueIdName", uniqueId);
            return component;
        }

        /// <summary>
        /// Each tuple becomes one net item, found by the index passed to DM_Pins. A null part id
        /// gives an item with no part; otherwise its part answers DM_UniqueIdName with the id.
        /// </summary>
        private static INet DesignNet(params (string partId, string pinName)[] pins)
        {
            var net = HostObject.Create<INet>();
            HostObject.Answer(net, "DM_PinCount", pins.Length);
            HostObject.Answer(net, "DM_Pins", args =>
            {
                var (partId, pinName) = pins[(int)args[0]];
                var pin = HostObject.Create<INetItem>();
                HostObject.Answer(pin, "DM_Part", partId == null ? null : HostObject.Create<IPart>());
                if (partId != null)
                    HostObject.Answer(pin.DM_Part(), "DM_UniqueIdName", partId);
                HostObject.Answer(pin, "DM_PinName", pinName);
                return pin;
            });
            return net;
        }

        /// <summary>A harness component as the ECO places it: linked to its design part, with one pin.</summary>
        private static ISchHarnessComponent PlaceHarnessComponent(ISchDocument document, string partId, string pinName)
        {
            var component = (ISchHarnessComponent)ObjectsFactory.Instance.CreateObjectById(TObjectId.WiringDiagramComponent);
            var pin = (SchPin)ObjectsFactory.Instance.CreateObjectById(TObjectId.WiringDiagramPin);
            ((Melnotro.Sch.DataModel.Objects.SchDataPin)((Melnotro.Sch.DataModel.EngineObjects.Interfaces.IDataObjectOwner)pin).GetDataObject()).SetName(pinName);
            ((SchComponent)component).AddSchObject(pin);
            // SystemDesignUniqueId holds the design part's id, the same value a net pin's part
            // reports as DM_UniqueIdName.
            component.AddParameter(TParameterType.String, "SystemDesignUniqueId", partId);
            document.I_RegisterInDocument(component);
            return component;
        }

        [Fact]
        public void EcoLinksTheFirstAndLastPlacedPinsOfANetWithOneLogicalSignal()
        {
            var document = (ISchDocument)ObjectsFactory.Instance.CreateObjectById(TObjectId.HarnessDocument);
            var eco = new HarnessWiringDiagramECO(document);
            var first = PlaceHarnessComponent(document, "U1", "1");
            var second = PlaceHarnessComponent(document, "U2", "A");

            // The net runs U1 pin "1", a pin with no part, then U2 pin "a". The signal still ends
            // on the component whose pin is "A", so the pin with no part is skipped and the pin
            // names match regardless of case.
            Assert.True(eco.DM_AddObject(TECO_Mode.Execute, DesignNet(("U1", "1"), (null, "2"), ("U2", "a"))));

            var signal = SchIterator.GetObjects<ISchHarnessLogicalSignal>(document, TLookupDepth.Shallow, TObjectId.HarnessLogicalSignal).Single();
            Assert.Equal(first.GetState_UniqueId(), signal.GetState_Connection1Comp());
            Assert.Equal(second.GetState_UniqueId(), signal.GetState_Connection2Comp());
            // A net that meets only one placed pin gets no signal.
            Assert.False(eco.DM_AddObject(TECO_Mode.Execute, DesignNet(("U1", "1"), ("U3", "1"))));
        }
    
        [Fact]
        public void EcoPlacesNoComponentThatItsLibraryCannotSupply()
        {
            var document = (ISchDocument)ObjectsFactory.Instance.CreateObjectById(TObjectId.HarnessDocument);
            var eco = new HarnessWiringDiagramECO(document);
            var component = DesignComponent("U1");

            // The component is accepted in SaveFirst mode. In Execute mode the call returns false
            // and the document is left with no harness component.
            Assert.True(eco.DM_AddObject(TECO_Mode.SaveFirst, component));
            Assert.False(eco.DM_AddObject(TECO_Mode.Execute, component));
            Assert.Empty(SchIterator.GetObjects<ISchHarnessComponent>(document, TLookupDepth.Shallow, TObjectId.WiringDiagramComponent));
        }

        [Fact]
        public void ComponentsAreLaidOutRowByRowInANearSquareGrid()
        {
            // A 3000 by 2000 area with U1 registered twice among the six registrations.
            var positioner = new ObjectPositioner(3000, 2000);
            foreach (var id in new[] { "U1", "U2", "U3", "U4", "U5", "U1" })
                positioner.RegisterObjectToPlace(id);

            // Positions are the centres of 1000-unit cells, taken row by row. The first row gives
            // x 500, 1500 and 2500 at y 500, filling the 3000 width, and the fourth call starts
            // the next row at (500, 1500).
            Assert.Equal(new[] { (500, 500), (1500, 500), (2500, 500), (500, 1500) },
                Enumerable.Range(0, 4).Select(_ => positioner.GetNextPosition()).ToArray());
        }
    
        [Fact]
        public void LayoutDrawingPlacesEachOfItsObjectsAtAMouseClickInAGraphicalView()
        {
            var document = new HarnessLayoutDrawingServerDocument(new Module(), HostObject.Create<IHarnessCoreHelper>(), null, "HarnessLayoutDrawing", "drawing.LayDoc");
            var view = HostObject.Create<ISCH_GraphicalViewInterface>();
            var placed = new List<(TObjectId, TPlacementMode)>();
            // Every PlaceObject call on the view's object editor is recorded with its object id
            // and the placement mode passed as its third argument, and reports success.
            HostObject.Answer(view.ObjectEditor(), "PlaceObject", args =>
            {
                placed.Add(((TObjectId)args[0], (TPlacementMode)args[2]));
                return true;
            });

            document.PlaceHarnessLayoutConnectionPoint(view, new StringBuilder());
            document.PlaceHarnessLayoutLabel(view, new StringBuilder());
            document.PlaceHarnessBundle(view, new StringBuilder());
            // Other views place nothing.
            document.PlaceHarnessBundle(HostObject.Create<IServerDocumentView>(), new StringBuilder());

            // Exactly three placements, all by mouse click; the bundle command on a view that is
            // not graphical adds nothing to the list.
            Assert.Equal(new[]
            {
                (TObjectId.eHarnessLayoutConnectionPoint, TPlacementMode.ePM_MouseClick),
                (TObjectId.eHarnessLayoutLabel, TPlacementMode.ePM_MouseClick),
                (TObjectId.eHarnessBundle, TPlacementMode.ePM_MouseClick)
            }, placed);
        }
    }
}
