/*
 * Tests the schematic engine objects built on the data model. It covers the container from
 * ModelContext.Init, the factory that wraps data objects in engine objects by type code, and
 * binary save and load in the Melnotro5 format. It also covers iterator filters, no-ERC
 * suppression strings, rotation and mirroring, and the sheet's wire-connection array. A static
 * constructor sets the global client and builds the container once, and each test instance
 * reinstalls it into IoCProvider. Saved sheets go to fixed file names in the temp folder.
 */
using System.IO;
using System.Linq;
using Autofac;
using Interop;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Core;
using rt_basic;
using RT_ClientServerInterface;
using RT_SchDataModel;
using Rt_Schematic;
using Xunit;

namespace Sch.Tests
{
    public class SchEngineTests
    {
        /// <summary>
        /// Built once for the class and shared by every test; IoCProvider holds whichever container
        /// was set last.
        /// </summary>
        private static readonly IContainer Container;

        static SchEngineTests()
        {
            // The host's client, then the model context, as the schematic core's data-model factory
            // sets it up before its first use.
            DXP.GlobalVars.Client ??= HostObject.Create<IClient>();
            var builder = new ContainerBuilder();
            ModelContext.Init(builder);
            Container = builder.Build();
        }

        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test, including
        /// after the cross-sheet test swaps in SchDesign's container.
        /// </summary>
        public SchEngineTests()
        {
            // Other test classes put containers of their own in place.
            IoCProvider.SetContainer(Container);
        }

        /// <summary>
        /// Names are fixed, so each run overwrites the file from the run before.
        /// </summary>
        private static string TempFile(string name) => Path.Combine(Path.GetTempPath(), "sch-engine-tests-" + name);

        /// <summary>
        /// The as cast yields null when the factory makes a different type, which then fails the
        /// test on first use.
        /// </summary>
        private static T Create<T>(TObjectId objectId) where T : class => ObjectsFactory.Instance.CreateObjectById(objectId) as T;

        /// <summary>
        /// The cast throws for any object that does not own a data object.
        /// </summary>
        private static ISchDataObject DataOf(object engineObject) => ((IDataObjectOwner)engineObject).GetDataObject();

        [Fact]
        public void ModelContextRegistersTheHostServicesOutsideTheArkProcess()
        {
            // The test runs outside the Ark process, the case in which the host services below are
            // expected in the container.
            Assert.False(ModelContext.WorksInArkProcess());
            Assert.IsType<AdSynchronizationContext>(IoCProvider.Resolve<ISynchronizationContext>());
            // IClient resolves to the same object as the global client set in the static
            // constructor.
            Assert.Same(DXP.GlobalVars.Client, IoCProvider.Resolve<IClient>());
            Assert.IsType<GlobalSettingsProvider>(IoCProvider.Resolve<IGlobalSettingsProvider>());
            // Two resolves give one instance, so the calculator is registered as a single shared
            // object.
            Assert.Same(IoCProvider.Resolve<IStringSizeCalculator>(), IoCProvider.Resolve<IStringSizeCalculator>());
        }

        [Fact]
        public void TypeCodesMakeTheirEngineObjectsAroundTheMatchingDataObjects()
        {
            var component = Create<SchComponent>(TObjectId.eComponent);
            Assert.IsType<SchDataComponent>(DataOf(component));
            Assert.NotNull(component.GetState_SchDesignator());
            Assert.IsType<SchPowerObject>(ObjectsFactory.Instance.CreateObjectById(TObjectId.ePowerObject));
            // The extended id picks the intelligent-wire kind of a wire.
            Assert.IsType<SchIntelligentWire>(ObjectsFactory.Instance.CreateObjectById(TObjectId.eWire, TExtendedObjectId.eExtendedObject_IntelligentWire));

            var wireData = new SchDataWire(null, TObjectId.eWire);
            // Wrapping an existing data object keeps that very instance rather than making a new
            // one, as the Same assertion checks.
            var wire = ObjectsFactory.Instance.CreateObjectByDataObject(wireData, TUnitSystem.eUnitSystem_Englsh);
            Assert.IsType<SchWire>(wire);
            Assert.Same(wireData, DataOf(wire));

            // eVoltage has no engine object, and the factory throws a plain System.Exception
            // naming the invalid id.
            var error = Assert.Throws<System.Exception>(() => ObjectsFactory.Instance.CreateObjectById(TObjectId.eVoltage));
            Assert.Contains("Invalid ObjectId", error.Message);
        }

        [Fact]
        public void GlobalCrossSheetConnectorDefaultMakesCrossSheetConnectors()
        {
            // Uses the container from SchDesign, which also registers a string-size calculator
            // measuring 100,000 units per character.
            IoCProvider.SetContainer(SchDesign.Container);
            var defaults = new Melnotro.Sch.DataModel.Defaults.Defaults();
            defaults.CreateGlobalObjects();
            var data = ((SchCrossSheetConnector)defaults.GetGlobalObject(TObjectId.eCrossSheetConnector, TUnitSystem.eUnitSystem_Metric)).DataObject;

            // A data object copied from the global default must still map to a cross-sheet
            // connector.
            Assert.IsType<SchCrossSheetConnector>(ObjectsFactory.Instance.CreateObjectByDataObject(new SchDataCrossSheetConnector(data), TUnitSystem.eUnitSystem_Metric));
        }

        [Fact]
        public void SheetWithEngineObjectsSavedInTheV5FormatLoadsBackWithItsChildren()
        {
            var sheet = Create<SchSheet>(TObjectId.eSheet);
            var wire = Create<SchWire>(TObjectId.eWire);
            wire.SetState_VerticesCount(2);
            wire.SetState_Vertex(1, new TLocation { X = 100, Y = 200 });
            wire.SetState_Vertex(2, new TLocation { X = 900, Y = 200 });
            wire.SetState_LineWidth(TSize.Medium);
            var component = Create<SchComponent>(TObjectId.eComponent);
            component.SetState_Location(new TLocation { X = 300, Y = 400 });
            sheet.AddSchObject(wire);
            sheet.AddSchObject(component);
            string path = TempFile("engine.SchDoc");

            // Binary serializer, Melnotro5 format; the call returns true on success.
            Assert.True(SaveLoadUtilsBase.SaveSheetFile(sheet, path, TSerializerType.eBinary, TFileFormatVersion.eFileFormatVersion_Melnotro5, false));

            var loaded = Create<SchSheet>(TObjectId.eSheet);
            Assert.True(SaveLoadUtilsBase.LoadSheetFile(loaded, path, TSerializerType.eBinary, TFileFormatVersion.eFileFormatVersion_Melnotro5, false));
            // Single throws if the loaded sheet holds no wire or more than one, so this also
            // checks that nothing was duplicated.
            var loadedWire = new SchIterator(loaded, TLookupDepth.eSingleLevel, TObjectId.eWire).Cast<SchWire>().Single();
            Assert.Equal(2, loadedWire.GetState_VerticesCount());
            Assert.Equal(900, loadedWire.GetState_Vertex(2).X);
            // The line width must survive the round trip along with the vertices.
            Assert.Equal(TSize.Medium, loadedWire.GetState_LineWidth());
            var loadedComponent = new SchIterator(loaded, TLookupDepth.eSingleLevel, TObjectId.eComponent).Cast<SchComponent>().Single();
            Assert.Equal((300, 400), (loadedComponent.GetState_Location().X, loadedComponent.GetState_Location().Y));
        }

        [Fact]
        public void TemplateObjectsComeBackInsideTheirTemplate()
        {
            var sheet = Create<SchSheet>(TObjectId.eSheet);
            var template = Create<SchTemplate>(TObjectId.eTemplate);
            var line = Create<SchLine>(TObjectId.eLine);
            line.SetState_Location(new TLocation { X = 10, Y = 20 });
            // The template is on the sheet before the line is added to it; the line must come back
            // under the template, not at sheet level.
            sheet.AddSchObject(template);
            template.AddSchObject(line);
            sheet.AddSchObject(Create<SchWire>(TObjectId.eWire));
            string path = TempFile("template.SchDoc");

            Assert.True(SaveLoadUtilsBase.SaveSheetFile(sheet, path, TSerializerType.eBinary, TFileFormatVersion.eFileFormatVersion_Melnotro5, false));
            var loaded = Create<SchSheet>(TObjectId.eSheet);
            Assert.True(SaveLoadUtilsBase.LoadSheetFile(loaded, path, TSerializerType.eBinary, TFileFormatVersion.eFileFormatVersion_Melnotro5, false));

            var loadedTemplate = new SchIterator(loaded, TLookupDepth.eSingleLevel, TObjectId.eTemplate).Cast<SchTemplate>().Single();
            // The line is looked up one level inside the loaded template.
            var loadedLine = new SchIterator(loadedTemplate, TLookupDepth.eSingleLevel, TObjectId.eLine).Cast<SchLine>().Single();
            Assert.Equal(20, loadedLine.GetState_Location().Y);
            // The wire stays the only wire at sheet level.
            Assert.Single(new SchIterator(loaded, TLookupDepth.eSingleLevel, TObjectId.eWire).ToArray());
        }

        [Fact]
        public void IteratorFiltersFindEngineObjectsUnderTheDataModelsNames()
        {
            var sheet = Create<SchSheet>(TObjectId.eSheet);
            // Created with the engine's eSchComponent id, yet the data iterator finds it under
            // eComponent and the power object under ePower.
            var component = Create<SchComponent>(TObjectId.eSchComponent);
            var power = Create<SchPowerObject>(TObjectId.ePowerObject);
            sheet.AddSchObject(component);
            sheet.AddSchObject(power);
            sheet.AddSchObject(Create<SchWire>(TObjectId.eWire));

            var components = new SchDataIterator(DataOf(sheet));
            components.AddObjectIdFilter(new TObjectSet(TObjectId.eComponent));
            Assert.Equal(new[] { DataOf(component) }, components.ToArray());

            var powers = new SchDataIterator(DataOf(sheet));
            powers.AddObjectIdFilter(new TObjectSet(TObjectId.ePower));
            Assert.Equal(new[] { DataOf(power) }, powers.ToArray());

            var engineComponents = new SchIterator(sheet, TLookupDepth.eSingleLevel, TObjectId.eSchComponent);
            // The engine iterator takes eSchComponent and returns the engine object itself.
            Assert.Equal(new object[] { component }, engineComponents.ToArray());
        }

        [Fact]
        public void ANoErcMarkerDropsOneSuppressedViolationAndKeepsTheOthers()
        {
            var noErc = Create<SchNoErc>(TObjectId.eNoERC);
            // Error kinds are quoted and comma-separated; connection pairs are bare and
            // comma-separated.
            noErc.SetStrErrorKindSetToSuppress("\"Floating Input Pins\",\"Unconnected Line\"");
            noErc.SetStrConnectionPairsToSuppress("IO_OC,PI_PO");

            noErc.RemoveErrorKindSetToSuppress("Floating Input Pins");
            noErc.RemoveConnectionPairSetToSuppress("PI_PO");

            // Removing one entry from each string keeps the rest in the same format.
            Assert.Equal("\"Unconnected Line\"", noErc.GetStrErrorKindSetToSuppress());
            Assert.Equal("IO_OC", noErc.GetStrConnectionPairsToSuppress());
        }

        [Fact]
        public void RotatingAndMirroringAComponentTurnsItAboutTheGivenPoint()
        {
            var component = Create<SchComponent>(TObjectId.eComponent);
            component.SetState_Location(new TLocation { X = 200, Y = 100 });

            // Worked numbers: (200,100) lies 100 right of (100,100). A 90-degree turn moves it 100
            // above, to (100,200), and sets the orientation.
            component.RotateBy90(new TLocation { X = 100, Y = 100 }, TRotationBy90.Rot90);
            Assert.Equal((100, 200), (component.GetState_Location().X, component.GetState_Location().Y));
            Assert.Equal(TRotationBy90.Rot90, component.GetState_Orientation());

            // Mirroring about x = 0 sends x 100 to -100 and sets the mirrored flag.
            component.Mirror(new TLocation { X = 0, Y = 0 });
            Assert.Equal(-100, component.GetState_Location().X);
            Assert.True(component.GetState_IsMirrored());
        }

        [Fact]
        public void ConnectionsCountTheObjectsMeetingAtAPointAndKeepTheLargestSize()
        {
            var sheet = Create<SchSheet>(TObjectId.eSheet);
            // The cast to ConnectionsArray gives the add and remove methods used below.
            var connections = (ConnectionsArray)sheet.GetState_WireConnections();

            connections.AddConnectionXY(100, 0);
            connections.AddConnectionXY_WithSize(100, 0, TSize.Large);
            // Three adds at one point make one connection counting 3 objects; the later Small does
            // not lower the Large size.
            connections.AddConnectionXY_WithSize(100, 0, TSize.Small);
            connections.AddConnectionXY(0, 50);
            // (0,50) and (300,0) are separate points, so the array holds three connections.
            connections.AddConnectionXY(300, 0);

            var shared = connections.GetConnectionAt(new TLocation { X = 100, Y = 0 });
            Assert.Equal((3, TSize.Large), (shared.GetState_ObjectsCount(), shared.GetState_Size()));
            Assert.Equal(3, connections.GetState_ConnectionsCount());

            // The line from (0,0) to (200,0) passes through (100,0) but through neither (0,50) nor
            // (300,0). So one connection goes and two remain, and true means something was
            // removed.
            Assert.True(connections.RemoveAllConnectionsForLine(new TLocation { X = 0, Y = 0 }, new TLocation { X = 200, Y = 0 }));
            Assert.Null(connections.GetConnectionAt(new TLocation { X = 100, Y = 0 }));
            Assert.Equal(2, connections.GetState_ConnectionsCount());
            // Nothing is left at (100,0), so this returns false.
            Assert.False(connections.RemoveAllConnectionsAt(new TLocation { X = 100, Y = 0 }));
        }
    }
}
