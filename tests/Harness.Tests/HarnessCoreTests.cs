/*
 * Checks the harness core against the host's schematic server. It verifies that the core makes the
 * right server document for each harness kind. It verifies that its changes watcher ignores
 * projects opened from the recovery folder or after shutdown. It verifies that a wiring diagram
 * saved to disk and loaded through the core is modelled by the watcher, including wires and
 * components added afterwards. The static constructor sets up the host answers and the Autofac
 * container once per process. Each test's constructor reinstalls the client and container, because
 * HarnessDocumentTests writes the same globals.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Autofac;
using DXP;
using Host;
using Interop;
using Melnotro.Har.Base;
using Melnotro.Har.Core;
using Melnotro.Har.LayoutDrawing;
using Melnotro.Har.WiringDiagram;
using Melnotro.Har.WiringDiagram.Design;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Harness;
using Melnotro.Sch.DataModel.Objects.Harness;
using Melnotro.Sch.Interfaces.Objects;
using rt_basic;
using RT_ClientServerInterface;
using RT_IntegratedLibrary;
using RT_SchDataModel;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;
using Xunit;

namespace Harness.Tests
{
    public class HarnessCoreTests
    {
        /// <summary>
        /// Built once by the static constructor and shared by every test; IoCProvider holds a
        /// single global container, so the instance constructor puts this one back before each
        /// test.
        /// </summary>
        private static readonly IContainer Container;
        private static readonly PluginHost Host = new PluginHost();
        // The host's schematic server, which owns the harness documents.
        private static readonly IServerModule SchServer = HostObject.Create<IServerModule>(typeof(IRobotManager), typeof(ISch_ServerInterface), typeof(IPreferences));

        static HarnessCoreTests()
        {
            // The client hands out the schematic server only when asked for "SCH"; any other
            // module name gets null.
            HostObject.Answer(Host.Client, "GetServerModuleByName", args => (string)args[0] == "SCH" ? SchServer : null);
            // The engine's templates are made once a process, by the document tests' set-up.
            RuntimeHelpers.RunClassConstructor(typeof(HarnessDocumentTests).TypeHandle);
            // The string size calculator and device sheet manager are registered after
            // ModelContext.Init, so they are available when the core resolves them from this
            // container.
            var builder = new ContainerBuilder();
            ModelContext.Init(builder);
            builder.RegisterInstance(HostObject.Create<IStringSizeCalculator>());
            builder.RegisterInstance(HostObject.Create<IDeviceSheetManager>());
            Container = builder.Build();
        }

        public HarnessCoreTests()
        {
            // HarnessDocumentTests sets GlobalVars.Client only when it is null and installs its
            // own container, so both globals are restored here before every test.
            GlobalVars.Client = Host.Client;
            IoCProvider.SetContainer(Container);
        }

        /// <summary>The core as the host's schematic server makes it, with its helper and its notifications.</summary>
        private static HarnessCore NewCore()
        {
            var core = new HarnessCore();
            core.SetHelper(HostObject.Create<IHarnessCoreHelper>());
            core.Initialize();
            return core;
        }

        [Fact]
        public void CoreCreatesTheDocumentOfEachHarnessKind()
        {
            var core = NewCore();

            // Only the two harness kind names yield a document, each of its own type; a schematic
            // kind such as "SCH" yields null.
            Assert.IsType<HarnessWiringDiagramServerDocument>(core.CreateDocumentByKind(SchServer, "HarnessWiringDiagram", "Cable.WirDoc"));
            Assert.IsType<HarnessLayoutDrawingServerDocument>(core.CreateDocumentByKind(SchServer, "HarnessLayoutDrawing", "Cable.LdrDoc"));
            Assert.Null(core.CreateDocumentByKind(SchServer, "SCH", "Sheet.SchDoc"));
        }

        [Fact]
        public void NotificationsAboutTheRecoveryFolderOrAfterShutdownAreIgnored()
        {
            string recovery = Path.Combine(Path.GetTempPath(), "Recovery");
            var workspace = HostObject.Create<IDXPWorkSpace>(typeof(IWorkspace));
            // The recovery folder is Recovery under the temp path, answered through the
            // workspace's preferences, which the client returns from GetDXPWorkspace.
            HostObject.Answer(((IWorkspace)workspace).DM_Preferences(), "GetDefaultRecoveryPath", recovery);
            HostObject.Answer(Host.Client, "GetDXPWorkspace", workspace);
            // Refreshed after the answers above are in place, so the settings provider picks up
            // the recovery path set just before.
            IoCProvider.Resolve<IGlobalSettingsProvider>().Refresh();
            var watcher = (HarnessChangesWatcher)NewCore().GetChangesWatcher();

            // Sends the host's eOpening notification for a document whose file name is the given
            // project path.
            void Opening(string project)
            {
                var document = HostObject.Create<IServerDocument>();
                HostObject.Answer(document, "GetFileName", project);
                Host.Notify(new DocumentNotification(NotificationCode.DocumentNotificationCode.eOpening, document));
            }

            string recovered = Path.Combine(recovery, "Cable.PrjHar"), opened = Path.Combine(Path.GetTempPath(), "Cable.PrjHar");
            Opening(recovered);
            Opening(opened);
            // The project under Recovery gets no project watcher, while the same file name
            // directly under the temp folder gets one.
            Assert.Null(watcher.GetProjectWatcher(recovered));
            Assert.NotNull(watcher.GetProjectWatcher(opened));
            string late = Path.Combine(Path.GetTempPath(), "Late.PrjHar");
            // Once the shutdown view notification has been sent, later openings are ignored, so
            // Late.PrjHar gets no watcher.
            Host.Notify(new ViewNotification((TViewNotification)NotificationCode.ViewNotificationCode.eShutdownProcess));
            Opening(late);
            Assert.Null(watcher.GetProjectWatcher(late));
        }

        /// <summary>
        /// A wiring diagram saved under the temp folder and loaded by a new core, with the model its
        /// watcher builds and a way to add an object to it as the editor does.
        /// </summary>
        private static (Melnotro.Har.Base.Design.HarnessDocument model, Action<IBasicContainer> add) LoadedDiagram(string fileName, string uniqueId)
        {
            string path = Path.Combine(Path.GetTempPath(), fileName);
            // An empty diagram with a fixed unique id, saved as ASCII in file format version 5 so
            // the core has a real file to load.
            var saved = SchHarnessWiringDiagram.Create(new SchDataHarnessWiringDiagram(null, TObjectId.eHarnessWiringDiagram));
            saved.DataObject.SetUniqueId(uniqueId);
            Assert.True(HarnessSaveLoadUtils.Instance.SaveHarnessWiringDiagram(saved, path, TSerializerType.eASCII1, TFileFormatVersion.eTFF_Version_5, false));
            var core = NewCore();
            var document = (HarnessServerDocumentBase)core.CreateDocumentByKind(SchServer, "HarnessWiringDiagram", path);

            // DoFileLoad is what fills the document and lets the watcher build its model; the
            // model is only looked up after this call.
            Assert.True(document.DoFileLoad());

            var watcher = (HarnessChangesWatcher)core.GetChangesWatcher();
            // The loaded diagram belongs to no project, so its builder is looked up by path under
            // the project watcher named "Free Documents".
            var model = watcher.GetProjectWatcher("Free Documents").GetDocumentBuilder(path).GetDocument();
            // The add action puts the object in the document's data first, then reports it to the
            // watcher inside a ProcessStart/ProcessEnd pair, with an empty string and the
            // diagram's path.
            return (model, added =>
            {
                document.GetData().I_RegisterInDocument(added);
                watcher.ProcessStart();
                watcher.RegisterObject(added, string.Empty, path);
                watcher.ProcessEnd();
            });
        }

        [Fact]
        public void TheWatcherBuildsALoadedDiagramAndTracksTheWiresAddedToIt()
        {
            var (model, add) = LoadedDiagram("harness-core-tests.WirDoc", "CABLEWDG");
            Assert.Empty(model.GetPlaceableObjects());
            // A horizontal wire with two vertices, from (1000000, 1000000) to (3000000, 1000000).
            var wire = (SchWire)ObjectsFactory.Instance.CreateObjectById(TObjectId.WiringDiagramWire);
            wire.SetState_VerticesCount(2);
            wire.SetState_Vertex(1, new TLocation { X = 1000000, Y = 1000000 });
            wire.SetState_Vertex(2, new TLocation { X = 3000000, Y = 1000000 });
            add((IBasicContainer)wire);
            // The model holds nothing before the add and exactly one placeable object after it.
            Assert.Single(model.GetPlaceableObjects());
        }

        [Fact]
        public void AComponentAddedToADiagramIsModelledWithItsPins()
        {
            var (model, add) = LoadedDiagram("harness-core-pins-tests.WirDoc", "PINSWDG");

            var component = (SchComponent)ObjectsFactory.Instance.CreateObjectById(TObjectId.WiringDiagramComponent);
            component.AddSchObject((SchPin)ObjectsFactory.Instance.CreateObjectById(TObjectId.WiringDiagramPin));
            add((IBasicContainer)component);

            // The component, added with a single pin, must come out as one HarnessComponent whose
            // Pins list has exactly one entry.
            Assert.Single(Assert.IsType<HarnessComponent>(Assert.Single(model.GetPlaceableObjects())).Pins);
        }
    }
}
