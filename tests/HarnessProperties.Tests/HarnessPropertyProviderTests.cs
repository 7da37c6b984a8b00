/*
 * Tests the harness property provider end to end, with the host objects answered in code. A static
 * constructor installs a client whose SCH server and workspace harness utilities the data objects
 * read. Provider builds the provider over data objects registered by scanning two assemblies, and
 * Primitive and Document make harness primitives and a document with a given kind and selection.
 * The tests then show how a selection becomes data objects and how length, parameter and
 * bundle-routing edits reach the host objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Interop;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using InteractiveProperties.Providers.SCH.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.Harness;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using RT_ClientServerInterface;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace HarnessProperties.Tests
{
    public partial class HarnessPropertyProviderTests
    {
        /// <summary>The compound wire the harness utilities find for a partial wire; null for a plain wire.</summary>
        private static IHarnessCompoundWire compoundWire;

        /// <summary>
        /// Kept so a test can answer further calls on the same utilities object after the static
        /// constructor has handed it to the workspace, as the routing test does with
        /// GetBundleContent.
        /// </summary>
        private static readonly IHarnessDataModelUtils harnessDataModel;

        /// <summary>
        /// The host's client with its SCH server and the workspace's harness utilities, which the data
        /// objects read once for the whole process.
        /// </summary>
        static HarnessPropertyProviderTests()
        {
            var server = HostObject.Create<IServerModule>(typeof(ISch_ServerInterface));
            HostObject.Answer(server, "GetState_RobotManager", HostObject.Create<ISch_RobotManager>());
            var workspace = HostObject.Create<RT_Workspace.IWorkspace>();
            var harnessUtils = HostObject.Create<RT_SchDataModel.IHarnessUtils>();
            harnessDataModel = harnessUtils.DataModelUtils();
            // Read through a lambda, so each call sees whatever compoundWire a test has set at
            // that moment.
            HostObject.Answer(harnessDataModel, "GetCompoundWireFromPartialWire", a => compoundWire);
            HostObject.Answer(workspace.DM_GetHarnessCoreAccess(), "GetHarnessUtils", harnessUtils);
            var client = HostObject.Create<IClient>();
            // Only the name "SCH" gets the server; any other name gets null.
            HostObject.Answer(client, "GetServerModuleByName", a => (string)a[0] == "SCH" ? server : null);
            HostObject.Answer(client, "GetDXPWorkspace", workspace);
            // Set once for the whole process; nothing in this class resets it.
            DXP.GlobalVars.Client = client;
        }

        /// <summary>
        /// The harness provider over its own factory, with the data objects its configurator registers:
        /// the configurator's assembly scan stops at the WPF-typed wrappers under Mono, so the scan is
        /// made here and passes those by. The views come from 110 and 115, and the host's view service
        /// (a Windows Forms element host) can't be had under Mono.
        /// </summary>
        private static IPropertyProvider Provider()
        {
            var builder = new ContainerBuilder();
            // Data objects from the assemblies of SchLabelDataObject and SchHarnessWireDataObject
            // are registered, in that order.
            foreach (var assembly in new[] { typeof(SchLabelDataObject).Assembly, typeof(SchHarnessWireDataObject).Assembly })
            {
                foreach (var type in LoadableTypes(assembly).Where(IsDataObject))
                {
                    builder.RegisterType(type).As<IDataObject>();
                }
            }
            var pluginContainer = HostObject.Create<IDependencyContainer>();
            // Resolving the enumerable gives one instance of every registered type, which
            // ResolveAll then returns as a fixed array.
            var dataObjects = builder.Build().Resolve<IEnumerable<IDataObject>>().ToArray();
            HostObject.Answer(pluginContainer, "ResolveAll", dataObjects);
            // Looked up by its full name; if that name changes, GetType returns null and
            // CreateInstance throws.
            var factoryType = typeof(HarnessPropertyProvider).Assembly.GetType("Melnotro.Designer.InteractiveProperties.Providers.Harness.HarnessDataObjectFactory");
            var factory = (IHarnessDataObjectFactory)Activator.CreateInstance(factoryType, pluginContainer, HostObject.Create<IEdpDataObjectHelper>());
            return new HarnessPropertyProvider(factory, HostObject.Create<IHarnessViewProvider>(), HostObject.Create<ISchViewProvider>(), null);
        }

        /// <summary>
        /// Returns every type the assembly can load; when some fail, the exception's Types holds
        /// nulls in their place and the rest are kept.
        /// </summary>
        private static IEnumerable<Type> LoadableTypes(System.Reflection.Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                return e.Types.Where(type => type != null);
            }
        }

        private static bool IsDataObject(Type type)
        {
            try
            {
                // Only concrete classes implementing IDataObject qualify, with
                // SchPhysicalModelWrapper left out. Checking a type whose dependencies can't be
                // loaded may throw TypeLoadException, which counts as not a data object.
                return typeof(IDataObject).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract && type != typeof(SchPhysicalModelWrapper);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        private static T Primitive<T>(int objectId) where T : class
        {
            // The object implements T and also IGraphicalObject, ISchHarnessWire and
            // ISchHarnessBundle, so the same kind of object serves as either a wire or a bundle;
            // its object id is the given number cast to TObjectId.
            var primitive = HostObject.Create<T>(typeof(IGraphicalObject), typeof(ISchHarnessWire), typeof(ISchHarnessBundle));
            HostObject.Answer(primitive, "GetState_ObjectId", (TObjectId)objectId);
            return primitive;
        }

        /// <summary>
        /// Builds a server document of the given kind whose wrapped SCH document reports the given
        /// objects, in order, as its selection.
        /// </summary>
        private static IServerDocument Document(string kind, params object[] selected)
        {
            var selection = HostObject.Create<ISelectedObjects>();
            HostObject.Answer(selection, "Count", selected.Length);
            HostObject.Answer(selection, "At", a => selected[(int)a[0]]);
            var document = HostObject.Create<IServerDocument>(typeof(ISCH_DocumentInterface));
            HostObject.Answer(document, "GetKind", kind);
            // The selection is answered on the object GetIDataWrapped returns, not on the document
            // itself.
            HostObject.Answer(((ISCH_DocumentInterface)document).GetIDataWrapped(), "GetState_SelectedObjects", selection);
            return document;
        }

        [Fact]
        public void TheSelectionOfAHarnessDocumentBecomesHarnessDataObjectsAndALengthEditGoesBackToTheBundle()
        {
            var provider = Provider();
            Assert.Equal("HarnessDesign", provider.Id);
            // Only these three document kinds are native to the provider.
            Assert.Equal(new[] { "HarnessWiringDiagram", "HarnessLayoutDrawing", "HarnessLibrary" }, provider.GetNativeDocumentKinds());

            var bundle = Primitive<ISch_HarnessBundle>(86);
            var wire = Primitive<ISch_HarnessWire>(82);
            // Made before the selection is read: the stand-in selection hands the objects back
            // through a differently typed proxy, which reflection can't pass to a constructor.
            var dataObjects = new object[] { bundle, wire }.Select(provider.CreateDataObjectFromExternalObject).ToList();
            var bundleDataObject = Assert.IsType<SchHarnessBundleDataObject>(dataObjects[0]);
            bundleDataObject.Initialize();
            Assert.IsType<SchHarnessWireDataObject>(dataObjects[1]);

            // The bundle is selected twice but read once, so duplicates are dropped and first-seen
            // order is kept.
            var selected = provider.ReadSelectionFromDocumentExplicit(Document("HarnessLayoutDrawing", bundle, wire, bundle), true);
            Assert.Equal(new object[] { bundle, wire }, selected.Select(s => s.Obj));
            // "SCH" is not one of the native kinds, so nothing is read from that document.
            Assert.Empty(provider.ReadSelectionFromDocumentExplicit(Document("SCH", bundle), true));

            bundleDataObject.Length = 2500;
            // Setting Length on the data object writes through to the bundle's own length.
            Assert.Equal(2500, bundle.GetState_Length());
        }

        [Fact]
        public void AColourParameterOfACompoundWireGoesToTheCompoundWireAndOthersToThePartialWire()
        {
            var wire = Primitive<ISch_HarnessWire>(82);
            var added = new List<string>();
            HostObject.Answer(wire, "Add_Parameter", a => { added.Add((string)a[0] + "=" + a[1]); return true; });
            var synchronized = new List<string>();
            // The compound wire is static and read by the harness utilities' answer; the finally
            // block puts it back to null so a failing assertion can't leave it set for other
            // tests.
            compoundWire = HostObject.Create<IHarnessCompoundWire>();
            HostObject.Answer(compoundWire, "CreateParameter", a => { synchronized.Add((string)a[0] + "=" + a[1]); return null; });
            try
            {
                var dataObject = (SchHarnessWireDataObject)Provider().CreateDataObjectFromExternalObject(wire);
                dataObject.Initialize();
                dataObject.AddParameter("Secondary Color", "255");
                dataObject.AddParameter("Gauge", "20AWG");
                // With a compound wire found, "Secondary Color" goes to the compound wire's
                // CreateParameter while "Gauge" goes to the partial wire's Add_Parameter.
                Assert.Equal(new[] { "Secondary Color=255" }, synchronized);
                Assert.Equal(new[] { "Gauge=20AWG" }, added);

                compoundWire = null;
                // Once no compound wire is found, even a colour parameter is added to the partial
                // wire itself.
                dataObject.AddParameter("Color", "16");
                Assert.Equal(new[] { "Gauge=20AWG", "Color=16" }, added);
            }
            finally
            {
                compoundWire = null;
            }
        }

        [Fact]
        public void TickingAWireLineRoutesItThroughTheBundleAndUntickingTakesItOut()
        {
            var bundle = Primitive<ISch_HarnessBundle>(86);
            HostObject.Answer(bundle, "GetState_OwnerSchDocument", HostObject.Create<ISch_Document>());
            HostObject.Answer(bundle, "GetState_UniqueId", "B1");
            // Routing through bundle B1 lives in this set: each line answers its routing queries
            // and edits from it, by its own name.
            var routedThroughB1 = new HashSet<string> { "W1" };
            IHarnessBundleSubLineContent Line(string name)
            {
                var line = HostObject.Create<IHarnessBundleSubLineContent>();
                HostObject.Answer(line, "GetName", name);
                // A line counts as routed only for the unique id "B1", which is what the bundle
                // reports.
                HostObject.Answer(line, "ContainsBundleToGoThroughUniqueId", a => (string)a[0] == "B1" && routedThroughB1.Contains(name));
                HostObject.Answer(line, "AddBundleToGoThroughUniqueId", a => routedThroughB1.Add(name));
                HostObject.Answer(line, "RemoveBundleToGoThroughUniqueId", a => routedThroughB1.Remove(name));
                return line;
            }
            var lines = new[] { Line("W1"), Line("W2") };
            var content = HostObject.Create<IHarnessBundleContent>();
            HostObject.Answer(content, "GetBundle", bundle);
            HostObject.Answer(content, "GetAssignableSubLinesContentCount", lines.Length);
            HostObject.Answer(content, "GetAssignableSubLineContent", a => lines[(int)a[0]]);
            // The shared utilities return this content for any bundle asked about.
            HostObject.Answer(harnessDataModel, "GetBundleContent", content);

            var dataObject = (SchHarnessBundleDataObject)Provider().CreateDataObjectFromExternalObject(bundle);
            dataObject.Initialize();
            // At first only W1 is in the set, so it is the only assigned name.
            Assert.Equal("W1", dataObject.AssignedSubLinesContentNames);

            // W2 is ticked before W1 is unticked; each change adds or removes that line's name in
            // the set, leaving only W2.
            dataObject.AssignableSubLinesContent[1].IsAssigned = true;
            dataObject.AssignableSubLinesContent[0].IsAssigned = false;
            Assert.Equal(new[] { "W2" }, routedThroughB1);
            Assert.Equal("W2", dataObject.AssignedSubLinesContentNames);
        }
    }
}
