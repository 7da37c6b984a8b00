/*
 * Registers the variant manager's data-object services and data objects with the container
 * builder. The factory and the property provider are each registered as a single shared instance.
 * Every type in this assembly that is assignable to IDataObject is exposed as IDataObject, so
 * VmDataObjectFactory can resolve them all when it is built. The data-object helper and the
 * data-object types are then taken from the host container.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel.Contracts;
using ComponentParameterWrapper = InteractiveProperties.Providers.VM.DataModel.Wrappers.ComponentParameterWrapper;
using Autofac;
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Providers.VM.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel;
using System.Linq;

namespace InteractiveProperties.Providers.VM.DataModel
{
    [Export(typeof(IPluginDependencyContainerConfigurator))]
    public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
    {
        public override void Configure(IDependencyContainer hostContainer, ContainerBuilder builder)
        {
            builder.RegisterType<VmDataObjectFactory>().As<IVmDataObjectFactory>().SingleInstance();
            builder.RegisterType<VmPropertyProvider>().As<IPropertyProvider>().SingleInstance();
            // No SingleInstance here, so each resolve of IDataObject creates new data objects.
            builder.RegisterAssemblyTypes(ThisAssembly)
                   .Where(x => x.IsAssignableTo<IDataObject>()).As<IDataObject>();

            RegisterHostInstance<IDataObjectHelper>(hostContainer, builder);
            RegisterHostTypes<IDataObject>(hostContainer, builder);
        }
    }
}
