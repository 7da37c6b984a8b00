/*
 * Exported through MEF as a plugin configurator that fills the Autofac builder for this assembly.
 * It registers the factory as a single instance and every IDataObject type found here. It also
 * brings in the host's helper instance and the host's IDataObject types, which the factory
 * enumerates when it is constructed.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using System.ComponentModel.Composition;
using Autofac;
using Autofac.Features.Scanning;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel
{
    [Export(typeof(IPluginDependencyContainerConfigurator))]
    public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
    {
        public override void Configure(IDependencyContainer hostContainer, ContainerBuilder builder)
        {
            // With a single instance, the factory scans the data objects and builds its lookup
            // tables once per container.
            builder.RegisterType<LsmDataObjectFactory>()
                .As<ILsmDataObjectFactory>()
                .SingleInstance();

            // Each type in this assembly assignable to IDataObject is registered under that
            // interface, which puts it in the ResolveAll enumeration the factory uses to build its
            // tables.
            builder.RegisterAssemblyTypes(ThisAssembly)
                .Where(x => x.IsAssignableTo<IDataObject>())
                .As<IDataObject>();

            RegisterHostInstance<IDataObjectHelper>(hostContainer, builder);
            RegisterHostTypes<IDataObject>(hostContainer, builder);
        }
    }
}
