/*
 * Registers the harness plugin's services and view models with Autofac for a host application that
 * finds this configurator through a MEF export. Configure first adds the plugin's own providers as
 * single shared instances. It then scans this assembly for view models, leaving out a fixed set of
 * types. Last, it passes the host container and the builder to inherited helpers for each listed
 * host service interface and for IViewModel.
 */
namespace InteractiveProperties.Providers.Harness.Views
{
    using System.ComponentModel.Composition;

    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

    using Autofac;

    using InteractiveProperties.Providers.Harness.DataModel.Contracts;
    using InteractiveProperties.Providers.Harness.Views.ViewModels;
    using InteractiveProperties.Providers.Harness.Views.ViewModels.Bundle;
    using InteractiveProperties.Providers.Harness.Views.ViewModels.Collections;
    using InteractiveProperties.Providers.SCH.Contracts;

    /// <summary>
    /// MEF discovers this class under the configurator interface, not under its concrete type.
    /// </summary>
    [Export(typeof(IPluginDependencyContainerConfigurator))]
    public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
    {
        public override void Configure(IDependencyContainer hostContainer, ContainerBuilder builder)
        {
            // SingleInstance gives every resolution within the built container the same provider
            // object.
            builder.RegisterType<HarnessPropertyResourceProvider>().As<IPropertyResourceProvider>().SingleInstance();
            builder.RegisterType<HarnessViewProvider>().As<IHarnessViewProvider>().SingleInstance();
            builder.RegisterType<SchViewProvider>().As<ISchViewProvider>().SingleInstance();

            // Each type in this assembly that is assignable to IViewModel is registered as
            // IViewModel, so any new view model is picked up automatically unless it is added to
            // the Except list below.
            builder.RegisterAssemblyTypes(ThisAssembly)
                .Where(x => x.IsAssignableTo<IViewModel>())
                .Except<CavitiesViewModel>()
                .Except<SchHarnessPhysicalModelViewModel>()
                .Except<SchHarnessPhysicalModelWithAssociatedPartsSourceViewModel>()
                .Except<AssociatedPartsViewModel>()
                .Except<SchHarnessPhysicalModelsCollectionViewModel>()
                .Except<SchHarnessPhysicalModelsWithComponentSelectorCollectionViewModel>()
                .Except<SchHarnessBundleObjectViewModel>()
                .Except<SchHarnessBundleObjectsCollectionViewModel>()
                .As<IViewModel>();

            // Each call hands both containers to a base-class helper, typed by the interface
            // given.
            RegisterHostInstance<IAnalyticsService>(hostContainer, builder);
            RegisterHostInstance<Melnotro.Designer.InteractiveProperties.Common.IColorService>(hostContainer, builder);
            RegisterHostInstance<IEventAggregator>(hostContainer, builder);
            RegisterHostInstance<IHostingInteractionService>(hostContainer, builder);
            RegisterHostInstance<Melnotro.Edp.UI.Contracts.Services.ILibraryHelperService>(hostContainer, builder);
            RegisterHostInstance<Melnotro.Edp.UI.Contracts.Services.IPcbFootprintService>(hostContainer, builder);
            RegisterHostInstance<ISettingsService>(hostContainer, builder);
            RegisterHostInstance<Melnotro.Edp.Interfaces.DataHelpers.IVaultHelperService>(hostContainer, builder);
            RegisterHostInstance<IViewRepresentationService>(hostContainer, builder);
            // Uses the base-class helper with IViewModel, after the assembly scan above has
            // already registered this plugin's own view models under that interface.
            RegisterHostTypes<IViewModel>(hostContainer, builder);
        }
    }
}
