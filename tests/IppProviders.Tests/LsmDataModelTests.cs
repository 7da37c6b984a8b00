/*
 * Tests the layer-stack data model plug-in: its configurator, the factory that wraps layer-stack
 * entities, and the impedance data object's derived and clamped values. LoadLsmPlugin builds the
 * plug-in container the way the host would, through the small IDependencyContainer wrapper over
 * Autofac defined here, and LsmViewTests reuses it along with Entity. Entities report their kind
 * through GetEntityType, which the factory uses to choose the data-object class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Interop;
using Melnotro.Data.Dimensional;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel.Contracts;
using Melnotro.LayerStackManager.Integrations;
using Melnotro.LayerStackManager.Integrations.DrillSpan;
using Melnotro.LayerStackManager.Integrations.Impedance;
using Xunit;

namespace IppProviders.Tests
{
    public class LsmDataModelTests
    {
        /// <summary>
        /// Runs the data model's configurator as part 119's plug-in loader does and builds the
        /// plug-in container. The views' configurator scans an assembly of WPF types, which Mono
        /// can't load, so it isn't run here.
        /// </summary>
        internal static IContainer LoadLsmPlugin()
        {
            // The host side holds only an IDataObjectHelper for the configurator to draw on.
            var host = new ContainerBuilder();
            host.RegisterInstance(HostObject.Create<IDataObjectHelper>());
            var hostContainer = new AutofacDependencyContainer(host.Build());

            var builder = new ContainerBuilder();
            new PluginDependencyContainerConfigurator().Configure(hostContainer, builder);
            // The wrapper is created empty because it must be registered before Build, while its
            // container exists only after Build.
            var pluginContainer = new AutofacDependencyContainer();
            // Plug-in components that resolve IDependencyContainer get this wrapper, which is why
            // its Container is filled in right after Build.
            builder.RegisterInstance(pluginContainer).As<IDependencyContainer>();
            pluginContainer.Container = builder.Build();
            return pluginContainer.Container;
        }

        /// <summary>The container wrapper the host hands to the configurators, over Autofac.</summary>
        private class AutofacDependencyContainer : IDependencyContainer
        {
            /// <summary>
            /// The container may be null so the wrapper can exist before the container it will
            /// serve.
            /// </summary>
            public AutofacDependencyContainer(IContainer container = null) => Container = container;

            public IContainer Container { get; set; }

            public T Resolve<T>() => Container.Resolve<T>();

            /// <summary>
            /// Resolving IEnumerable&lt;T&gt; returns every registration of T, or an empty array
            /// when there are none.
            /// </summary>
            public T[] ResolveAll<T>() => Container.Resolve<IEnumerable<T>>().ToArray();

            /// <summary>
            /// Only Resolve and ResolveAll are served; every overload that takes parameters or a
            /// target type throws NotSupportedException.
            /// </summary>
            public T Resolve<T, TParameter>(TParameter parameter) => throw new NotSupportedException();

            public T Resolve<T, TParameter1, TParameter2>(TParameter1 parameter1, TParameter2 parameter2) => throw new NotSupportedException();

            public T Resolve<T, TParameter1, TParameter2, TParameter3>(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3) => throw new NotSupportedException();

            public T ResolveAs<T>(Type type) where T : class => throw new NotSupportedException();

            public T ResolveAs<T, TParameter>(Type type, TParameter parameter) where T : class => throw new NotSupportedException();

            public T ResolveAs<T, TParameter1, TParameter2>(Type type, TParameter1 parameter1, TParameter2 parameter2) where T : class => throw new NotSupportedException();
        }

        /// <summary>
        /// T is the entity interface to create, and type is the kind that GetEntityType reports.
        /// </summary>
        internal static T Entity<T>(LayerStackEntityType type) where T : class
        {
            var entity = HostObject.Create<T>();
            HostObject.Answer(entity, "GetEntityType", type);
            return entity;
        }

        [Fact]
        public void ConfiguratorRegistersFactoryThatWrapsEachLsmEntityKind()
        {
            var factory = LoadLsmPlugin().Resolve<ILsmDataObjectFactory>();

            // The values set on the entity below are read back through the data object's matching
            // properties.
            var impedance = Entity<ILayerStackImpedanceEntity>(LayerStackEntityType.Impedance);
            impedance.PropagationDelay = new PropagationDelayValue(5.9);
            impedance.Inductance = new ElectricInductancePerUnitLengthValue(8.3);
            impedance.Capacitance = new ElectricCapacitancePerUnitLengthValue(3.1);

            var dataObject = Assert.IsType<LsmImpedanceDataObject>(factory.CreateDataObjectFromExternalObject(impedance));
            Assert.Equal(5.9, dataObject.PropagationDelay.Value.Value);
            Assert.Equal(8.3, dataObject.Inductance.Value.Value);
            Assert.Equal(3.1, dataObject.Capacitance.Value.Value);

            Assert.IsType<LsmDrillSpanDataObject>(factory.CreateDataObjectFromExternalObject(
                Entity<ILayerStackDrillSpanEntity>(LayerStackEntityType.DrillSpan)));
            // An object that is not a layer-stack entity yields null.
            Assert.Null(factory.CreateDataObjectFromExternalObject(new object()));
        }

        [Fact]
        public void DesignedWidthFollowsEtchFactorBothWays()
        {
            var entity = Entity<ILayerStackImpedanceEntity>(LayerStackEntityType.Impedance);
            HostObject.Answer(entity, "TraceThickness", (LengthValue?)new LengthValue(1.4, LengthUnit.Mil));
            entity.TraceWidth = new LengthValue(5, LengthUnit.Mil);
            var dataObject = new LsmImpedanceDataObject(entity, null);

            // With no etch factor set, W2 equals the trace width.
            Assert.Equal(new LengthValue(5, LengthUnit.Mil), dataObject.TraceWidthW2);

            dataObject.EtchFactor = (DimensionlessValue)2;
            // The numbers fit W2 = W − 2·T/EF: 5 − 2×1.4/2 = 3.6 mil.
            Assert.Equal(new LengthValue(3.6, LengthUnit.Mil), dataObject.TraceWidthW2);

            dataObject.TraceWidthW2 = new LengthValue(4.3, LengthUnit.Mil);
            // Writing W2 solves the same relation for the etch factor: 2×1.4/(5 − 4.3) = 4,
            // compared to six decimal places.
            Assert.Equal(4, (double)entity.EtchFactor.Value, 6);
        }

        [Fact]
        public void SurfaceRoughnessIsClampedToTenMicrons()
        {
            var entity = Entity<ILayerStackImpedanceEntity>(LayerStackEntityType.Impedance);
            var dataObject = new LsmImpedanceDataObject(entity, null);

            // 12 µm is above the allowed range and is stored on the entity as 10 µm.
            dataObject.RoughnessFactorModelSR = new LengthValue(12, LengthUnit.Microns);
            Assert.Equal(new LengthValue(10, LengthUnit.Microns), entity.RoughnessFactorModelSR);

            // Negative values are stored as 0, so the stored value stays between 0 and 10 µm.
            dataObject.RoughnessFactorModelSR = new LengthValue(-1, LengthUnit.Microns);
            Assert.Equal(new LengthValue(0, LengthUnit.Microns), entity.RoughnessFactorModelSR);
        }
    }
}
