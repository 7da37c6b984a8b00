/*
 * Registers the plugin's services with the host's Autofac container; the MEF Export attribute lets
 * the host find this configurator.
 */
using Autofac;
using System.ComponentModel.Composition;
using InteractiveProperties.LibraryMigrator.DataModel;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.LibraryMigrator.DataModel
{
    [Export(typeof(IPluginDependencyContainerConfigurator))]
    public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
    {
        public override void Configure(IDependencyContainer hostContainer, ContainerBuilder builder)
        {
            // The factory and the property provider are single instances, so every resolution of
            // either one returns the same object.
            builder.RegisterType<LibraryMigratorDataObjectFactory>()
                .As<ILibraryMigratorDataObjectFactory>()
                .SingleInstance();
            builder.RegisterType<LibraryMigratorPropertyProvider>()
                .As<IPropertyProvider>()
                .SingleInstance();

            // Every type in this assembly that is assignable to IDataObject is also registered as
            // IDataObject.
            builder.RegisterAssemblyTypes(ThisAssembly).Where(x => x.IsAssignableTo<IDataObject>()
                                                                         ).As<IDataObject>();

            // Makes the host's IViewRepresentationService resolvable from this builder, because
            // the provider's constructor needs it, and adds the host's IDataObject types.
            RegisterHostInstance<IViewRepresentationService>(hostContainer, builder);
            RegisterHostTypes<IDataObject>(hostContainer, builder);
        }
    }
}
