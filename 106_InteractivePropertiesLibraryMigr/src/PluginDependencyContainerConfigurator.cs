/*
 * MEF finds this configurator through its export, and it registers the plugin's services in the
 * Autofac builder. The resource and view providers are registered as singletons, and every
 * IViewModel type in this assembly is registered as IViewModel. Analytics, the event aggregator
 * and the view models are pulled in from the host container.
 */
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Autofac;
using InteractiveProperties.LibraryMigrator.DataModel.Interfaces;

namespace InteractiveProperties.LibraryMigrator.View;

[Export(typeof(IPluginDependencyContainerConfigurator))]
public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
{
#pragma warning disable CS1591
    public override void Configure(IDependencyContainer hostContainer, ContainerBuilder builder)
    {
        builder.RegisterType<LibraryMigratorPropertyResourceProvider>().As<IPropertyResourceProvider>().SingleInstance();
        // SingleInstance keeps one view provider, and so one toolbar view model, for every
        // document it serves.
        builder.RegisterType<LibraryMigratorViewProvider>().As<ILibraryMigratorViewProvider>().SingleInstance();
        builder.RegisterAssemblyTypes(ThisAssembly).Where(x => x.IsAssignableTo<IViewModel>()).As<IViewModel>();

        // Register Service of host
        RegisterHostInstance<IAnalyticsService>(hostContainer, builder);
        // The view provider's constructor needs IEventAggregator, which comes from the host
        // container here.
        RegisterHostInstance<IEventAggregator>(hostContainer, builder);
        RegisterHostTypes<IViewModel>(hostContainer, builder);
    }
#pragma warning restore CS1591
}
