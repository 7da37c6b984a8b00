/*
 * Builds the SCH plug-in container and a shared SCH client that records robot messages, both
 * reused by the other SCH test classes. The tests check the configurator's provider registration
 * and the factory's choice of data object for simulation, variant and deprecated primitives. They
 * also check the schematic length converter and a junction edit. LoadSchPlugin runs the
 * configurator against a host container double, then registers a plug-in container whose
 * ResolveAll reads from the built container itself. UseSchServer installs the one client whose
 * robot manager collects the messages the tests assert on, and clears that list first.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.Core;
using Interop;
using InteractiveProperties.Providers.SCH.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;
using SchConfigurator = Melnotro.Designer.InteractiveProperties.Providers.SCH.PluginDependencyContainerConfigurator;

namespace IppProviders.Tests
{
    public class SchDataModelTests
    {
        /// <summary>
        /// Runs the part's configurator as part 119's plug-in loader does. The host's view service
        /// holds a Windows Forms element host, which Mono cannot load, so it is left out here and
        /// the provider is checked through its registration.
        /// </summary>
        internal static IContainer LoadSchPlugin()
        {
            var hostContainer = HostObject.Create<IDependencyContainer>();
            // Resolve answers the helper double whatever type is asked for, and ResolveAll answers
            // nothing, so the host contributes no data objects.
            HostObject.Answer(hostContainer, "Resolve", HostObject.Create<IEdpDataObjectHelper>());
            HostObject.Answer(hostContainer, "ResolveAll", new IDataObject[0]);

            var builder = new ContainerBuilder();
            new SchConfigurator().Configure(hostContainer, builder);
            // container stays null until Build; the ResolveAll answer reads it only when called,
            // so a call before Build would throw NullReferenceException.
            IContainer container = null;
            var pluginContainer = HostObject.Create<IDependencyContainer>();
            // It returns every IDataObject the built container resolves, so the factory sees the
            // plug-in's own data objects.
            HostObject.Answer(pluginContainer, "ResolveAll", a => container.Resolve<IEnumerable<IDataObject>>().ToArray());
            // Registered so that plug-in components depending on IDependencyContainer get this
            // double.
            builder.RegisterInstance(pluginContainer).As<IDependencyContainer>();
            container = builder.Build();
            return container;
        }

        private static ISch_Component Component()
        {
            var component = HostObject.Create<ISch_Component>(typeof(ISchComponent));
            HostObject.Answer(component, "GetState_ObjectId", TObjectId.eSchComponent);
            return component;
        }

        [Fact]
        public void ConfiguratorRegistersOneSchProviderThatWrapsAComponent()
        {
            var container = LoadSchPlugin();
            Assert.True(container.ComponentRegistry.TryGetRegistration(new TypedService(typeof(IPropertyProvider)), out var asProvider));
            Assert.True(container.ComponentRegistry.TryGetRegistration(new TypedService(typeof(ISchPropertyProvider)), out var asSchProvider));
            Assert.Equal(typeof(SchPropertyProvider), asProvider.Activator.LimitType);
            // Both services share the same registration, which is kept as one shared instance.
            Assert.Same(asProvider, asSchProvider);
            Assert.Equal(InstanceSharing.Shared, asProvider.Sharing);

            // The provider is built by hand with a view provider double and a null last argument.
            var provider = new SchPropertyProvider(container.Resolve<ISchDataObjectFactory>(), HostObject.Create<ISchViewProvider>(), null);
            Assert.Equal("SCH", provider.Id);
            Assert.Equal(new[] { "SCH", "SCHLIB" }, provider.GetNativeDocumentKinds());
            var dataObject = Assert.IsType<SchComponentDataObject>(provider.CreateDataObjectFromExternalObject(Component()));
            Assert.False(dataObject.IsVariantComponent);
            // Anything that is not a primitive gives null rather than an exception.
            Assert.Null(provider.CreateDataObjectFromExternalObject("not a primitive"));
        }

        [Fact]
        public void FactoryReadsTheSimulationParameterAndSwapsInTheVariantComponent()
        {
            var factory = LoadSchPlugin().Resolve<ISchDataObjectFactory>();

            // A simulation generic component is looked up under its own offset.
            var simulated = Component();
            var parameter = HostObject.Create<SCHInterfaces.ISchParameter>();
            // The text "TRUE" selects the simulation generic data object, while "False" below
            // gives the plain component.
            HostObject.Answer(parameter, "GetState_Text", "TRUE");
            // Only this parameter name is answered; any other name gives null.
            HostObject.Answer(simulated, "GetState_ParameterByName", a => (string)a[0] == "SimulationGenericComponent" ? parameter : null);
            Assert.IsType<SchSimulationGenericComponentDataObject>(factory.CreateDataObjectFromExternalObject(simulated));

            HostObject.Answer(parameter, "GetState_Text", "False");
            Assert.IsType<SchComponentDataObject>(factory.CreateDataObjectFromExternalObject(simulated));

            var placed = Component();
            // A component with a variant still yields SchComponentDataObject, but flagged
            // IsVariantComponent.
            HostObject.Answer(placed, "GetState_HasVariantComponent", true);
            HostObject.Answer(placed, "GetState_VariantComponent", Component());
            var variant = Assert.IsType<SchComponentDataObject>(factory.CreateDataObjectFromExternalObject(placed));
            Assert.True(variant.IsVariantComponent);
        }

        [Fact]
        public void FactoryDescribesDeprecatedPrimitivesFromTheResources()
        {
            var factory = LoadSchPlugin().Resolve<ISchDataObjectFactory>();
            var pieChart = HostObject.Create<ISch_GraphicalObject>();
            HostObject.Answer(pieChart, "GetState_ObjectId", TObjectId.ePieChart);

            var dataObject = Assert.IsType<DeprecatedDataObject>(factory.CreateDataObjectFromExternalObject(pieChart));
            // The display name comes from the resources and contains the primitive's name.
            Assert.Contains("Pie Chart", dataObject.DisplayName);
        }
    
        [Fact]
        public void LengthInputReadsUnitsNotApplicableAndExpressionsOnTheOldValue()
        {
            var converter = new SchematicUnitValueConverter();
            const MeasurementSystem metric = MeasurementSystem.Metric;

            // Each input must equal what MeasurementSystemToInternal gives for the metric amount:
            // 2 for 2mm, and 10 × 0.0254 = 0.254 for 10mil.
            Assert.Equal(Converter.MeasurementSystemToInternal(2, metric), System.Convert.ToInt64(converter.ConvertBack("2mm", metric)));
            Assert.Equal(Converter.MeasurementSystemToInternal(0.254m, metric), System.Convert.ToInt64(converter.ConvertBack("10mil", metric)));
            // "n/a" reads as int.MaxValue, and Convert shows int.MaxValue as "N/A", so that value
            // marks not applicable in both directions.
            Assert.Equal(int.MaxValue, System.Convert.ToInt32(converter.ConvertBack("n/a", metric)));
            Assert.Equal("N/A", converter.Convert(int.MaxValue, metric));

            // "!" stands for the value the object has, which is 0 here.
            int relative = (Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int>)converter.ConvertBack("!+1.5", metric);
            // With an old value of 0, "!+1.5" gives 0 + 1.5 mm in internal units.
            Assert.Equal(Converter.MeasurementSystemToInternal(1.5m, metric), relative);
            // Empty input is not a length and throws FormatException.
            Assert.Throws<System.FormatException>(() => converter.ConvertBack("", metric));
        }

        private static readonly List<ushort> RobotMessages = new List<ushort>();
        /// <summary>
        /// Built once for the class, so every test that calls UseSchServer shares this client, its
        /// robot manager and the message list.
        /// </summary>
        private static readonly RT_ClientServerInterface.IClient SchClient = CreateSchClient();

        private static RT_ClientServerInterface.IClient CreateSchClient()
        {
            var robot = HostObject.Create<ISch_RobotManager>();
            // The third argument of SendMessage is recorded as the message id.
            HostObject.Answer(robot, "SendMessage", a => { RobotMessages.Add((ushort)a[2]); return null; });
            var sch = HostObject.Create<RT_ClientServerInterface.IServerModule>(typeof(ISch_ServerInterface));
            HostObject.Answer(sch, "GetState_RobotManager", robot);
            var client = HostObject.Create<RT_ClientServerInterface.IClient>();
            // Only the name "SCH" gives the server; any other name gives null.
            HostObject.Answer(client, "GetServerModuleByName", a => (string)a[0] == "SCH" ? sch : null);
            return client;
        }

        /// <summary>
        /// The host with its SCH server, whose robot manager's messages are returned. 114's data
        /// objects keep the server they find first, so the tests share this one.
        /// </summary>
        internal static List<ushort> UseSchServer()
        {
            // The list returned is the same instance every time, so clearing it here also clears
            // what an earlier caller holds.
            DXP.GlobalVars.Client = SchClient;
            RobotMessages.Clear();
            return RobotMessages;
        }

        [Fact]
        public void JunctionEditGoesBackToThePrimitiveInsideOneRobotModification()
        {
            var messages = UseSchServer();

            var junction = HostObject.Create<ISch_Junction>(typeof(IGraphicalObject));
            HostObject.Answer(junction, "GetState_ObjectId", (TObjectId)16);
            HostObject.Answer(junction, "GetState_Location", new rt_basic.TLocation { X = 100, Y = 40 });
            var moves = new List<string>();
            HostObject.Answer(junction, "MoveByXY", a => { moves.Add(a[0] + "," + a[1]); return null; });

            var factory = LoadSchPlugin().Resolve<ISchDataObjectFactory>();
            var dataObject = Assert.IsType<SchJunctionDataObject>(factory.CreateDataObjectFromExternalObject(junction));
            dataObject.Initialize();

            dataObject.Size = TSize.eLarge;
            Assert.Equal(TSize.eLarge, junction.GetState_Size());
            // The size edit is bracketed by exactly one BeginModify and one EndModify.
            Assert.Equal(new[] { Rt_Core.SchMessageID.eMessage_BeginModify, Rt_Core.SchMessageID.eMessage_EndModify }, messages);

            // The primitive moves only by a delta, worked out from where it stands.
            dataObject.X = 250;
            // Setting X to 250 from a location of 100 gives 250 − 100 = 150 in X and 0 in Y.
            Assert.Equal(new[] { "150,0" }, moves);
        }
    }
}
