using System;
using System.Linq;
using Autofac;
using Basic;
using Interop;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Compiler;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Editor;
using Melnotro.Sch.Interfaces.Objects;
using rt_basic;
using RT_ClientServerInterface;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace Sch.Tests
{
    /// <summary>
    /// Part 054: the compilator's start registers the dynamic compiler, which takes a sheet the
    /// editor loads into a project and, once the project is activated, compiles it in the background.
    /// </summary>
    public class BackgroundCompilationTests
    {
        private const string ProjectPath = "/Design/Compile.PrjPcb";
        private const string DocumentPath = "/Design/Compile.SchDoc";

        private static int lastUniqueId;

        private static T Create<T>(TObjectId objectId) where T : class
        {
            var schObject = ObjectsFactory.Instance.CreateObjectById(objectId);
            ((IDataObjectOwner)schObject).GetDataObject().SetUniqueId("BC" + ++lastUniqueId);
            return schObject as T;
        }

        private static TLocation At(int x, int y) => new TLocation { X = x, Y = y };

        /// <summary>A resistor whose two passive pins point right with length 100, hot at start + (100, 0).</summary>
        private static SchComponent Resistor(string designator, int x)
        {
            var component = Create<SchComponent>(TObjectId.eComponent);
            component.GetState_Designator().SetState_Text(designator);
            foreach (var (pinDesignator, y) in new[] { ("1", 0), ("2", 1000) })
            {
                var pin = Create<SchPin>(TObjectId.ePin);
                pin.SetState_Designator(pinDesignator);
                pin.SetState_Location(At(x, y));
                pin.SetState_PinLength(100);
                pin.SetState_Orientation(TRotationBy90.eRotate0);
                pin.SetState_Electrical(TPinElectrical.eElectricPassive);
                component.AddSchObject(pin);
            }

            return component;
        }

        /// <summary>The compilator starts once, as the host starts it, on a main thread with the SCH server and workspace.</summary>
        static BackgroundCompilationTests()
        {
            var client = DXP.GlobalVars.Client ??= HostObject.Create<IClient>();
            var workspace = HostObject.Create<IDXPWorkSpace>(typeof(RT_Workspace.IWorkspace));
            HostObject.Answer(((RT_Workspace.IWorkspace)workspace).DM_Preferences(), "GetReleasesTemporaryFolder", System.IO.Path.GetTempPath());
            HostObject.Answer(client, "GetDXPWorkspace", workspace);
            var schServer = HostObject.Create<IServerModule>(typeof(ISch_ServerInterface), typeof(IPreferences));
            HostObject.Answer(client, "GetServerModuleByName", args => (string)args[0] == "SCH" ? schServer : null);
            System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Threading.SynchronizationContext());
            Assert.NotNull(SchCompilator.Instance);
            // The editor's external data access and WPF text measuring are not here: the test hands in both.
            var stringSizeCalculator = HostObject.Create<IStringSizeCalculator>();
            HostObject.Answer(stringSizeCalculator, "GetStringBounds", args =>
            {
                var location = (TLocation)args[0];
                return new TCoordRect { Left = location.X, Bottom = location.Y, Right = location.X + ((string)args[1]).Length * 100000, Top = location.Y + 100000 };
            });
            var update = new ContainerBuilder();
            update.RegisterInstance(HostObject.Create<IExternalDataAccessExt>()).As<IExternalDataAccess>();
            update.RegisterInstance(stringSizeCalculator).As<IStringSizeCalculator>();
#pragma warning disable CS0618
            update.Update(IoCProvider.Resolve<ILifetimeScope>().ComponentRegistry);
#pragma warning restore CS0618
            // Other tests set containers of their own; the compilator's is set again before each test here.
            Container = (IContainer)typeof(IoCProvider).GetField("container", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            var helper = HostObject.Create<RT_SchDataModel.ISchDataModelHelper>();
            HostObject.Answer(helper, "Document_CreateViewNotifier", HostObject.Create<IViewNotifier>());
            SchDataModel.Instance.SetHelper(helper);
        }

        private static readonly IContainer Container;

        private static ISchDynamicCompilatorExt Compiler => IoCProvider.Resolve<ISchDynamicCompilatorExt>();

        /// <summary>Waits until the background compiler has published the project's current version.</summary>
        private static Melnotro.Sch.Compilation.Model.CompiledData Compiled(string projectPath)
        {
            var project = (ProjectContainer)((ISchDynamicCompilator)Compiler).GetDDMProject(projectPath);
            var projectData = project.ProjectWatcher.GetProjectData();
            for (var i = 0; i < 300 && (project.ProjectAdapter?.Version ?? 0) < projectData.Version; i++)
            {
                System.Threading.Thread.Sleep(100);
            }

            return project.ProjectAdapter.CompiledData;
        }

        private static string[] Nets(Melnotro.Sch.Compilation.Model.CompiledData compiledData) =>
            compiledData.GetSignals().Select(signal => string.Join(" ", signal.GetPins(false).Select(pin => pin.GetDesignator("-")).OrderBy(name => name))).ToArray();

        /// <summary>R1-1 is wired to R2-1; both pins 2 hang free.</summary>
        private static void LoadTwoResistorsSheet(string projectPath, string documentPath)
        {
            var sheet = Create<SchSheet>(TObjectId.eSheet);
            sheet.AddSchObject(Resistor("R1", 0));
            sheet.AddSchObject(Resistor("R2", 1000));
            var wire = Create<SchWire>(TObjectId.eWire);
            wire.SetState_VerticesCount(2);
            wire.SetState_Vertex(1, At(100, 0));
            wire.SetState_Vertex(2, At(1100, 0));
            sheet.AddSchObject(wire);

            Compiler.ProjectOpening(projectPath);
            Compiler.DocumentLoading((ISchDataSheet)((IDataObjectOwner)sheet).GetDataObject(), projectPath, documentPath, false, SchematicDataState.Complete);
            Compiler.ProjectActivate(projectPath);
        }

        public BackgroundCompilationTests()
        {
            IoCProvider.SetContainer(Container);
        }

        [Fact]
        public void AnActivatedProjectIsCompiledToTheNetsOfItsSheet()
        {
            LoadTwoResistorsSheet(ProjectPath, DocumentPath);
            try
            {
                var compiledData = Compiled(ProjectPath);
                Assert.Equal(DocumentPath, Assert.Single(compiledData.Project.Schematics.Values).GetFilePath());
                Assert.Contains("R1-1 R2-1", Nets(compiledData));
                Assert.Equal(new[] { "R1", "R2" }, compiledData.GetParts().Keys.OrderBy(name => name));
            }
            finally
            {
                Compiler.ProjectClosed(ProjectPath, true);
            }
        }
    }
}
