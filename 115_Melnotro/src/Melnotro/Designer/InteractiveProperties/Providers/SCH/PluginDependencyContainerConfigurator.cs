/*
 * Registers the schematic provider's services and view models with Autofac, and exposes the
 * configurator to the host through a MEF export. Configure adds three provider services as
 * singletons and every view model type in this assembly. It then forwards the host's instances of
 * a set of shared services, and the host's view model types, through helpers of the base class.
 * Provider components can then take these as dependencies just like local registrations.
 */
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Autofac;
using Autofac.Features.Scanning;
using global::InteractiveProperties.Providers.SCH.Views;
using global::InteractiveProperties.Providers.SCH.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH
{
    [Export(typeof(IPluginDependencyContainerConfigurator))]
    public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
    {
        public override void Configure(IDependencyContainer hostContainer, Autofac.ContainerBuilder builder)
        {
            // SingleInstance gives one shared instance per container for each of these three
            // services.
            builder.RegisterType<NavigationSchService>().As<INavigationSchService>().SingleInstance();
            builder.RegisterType<SchPropertyResourceProvider>().As<IPropertyResourceProvider>().SingleInstance();
            builder.RegisterType<SchViewProvider>().As<ISchViewProvider>().SingleInstance();
            
            // Each type in this assembly that is assignable to IViewModel is registered as
            // IViewModel without SingleInstance. Autofac's default of a new instance per
            // resolution therefore applies.
            builder.RegisterAssemblyTypes(ThisAssembly).Where(x => x.IsAssignableTo<IViewModel>()).As<IViewModel>();

            // Host services are registered after the local ones, so each resolves to the host's
            // existing instance.
            RegisterHostInstance<IAnalyticsService>(hostContainer, builder);
            
            RegisterHostInstance<Common.IColorService>(hostContainer, builder);
            RegisterHostInstance<IEventAggregator>(hostContainer, builder);
            RegisterHostInstance<IHostingInteractionService>(hostContainer, builder);
            RegisterHostInstance<Edp.UI.Contracts.Services.ILibraryHelperService>(hostContainer, builder);
            RegisterHostInstance<Edp.UI.Contracts.Services.IPcbFootprintService>(hostContainer, builder);
            RegisterHostInstance<ISettingsService>(hostContainer, builder);
            RegisterHostInstance<Edp.Interfaces.DataHelpers.IVaultHelperService>(hostContainer, builder);
            RegisterHostInstance<IViewRepresentationService>(hostContainer, builder);

            RegisterHostTypes<IViewModel>(hostContainer, builder);
        }
    }
}
