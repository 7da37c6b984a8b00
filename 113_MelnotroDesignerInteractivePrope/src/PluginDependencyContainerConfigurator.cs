/*
 * Registers the PCB views plugin's services in an Autofac container builder. The Export attribute
 * lets MEF discover the class as an IPluginDependencyContainerConfigurator. Configure adds the
 * plugin's own types first, then passes each host service type, together with the host container,
 * to the base class helpers.
 */
using System.ComponentModel.Composition;
using Autofac;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Services;
using IOutlineVerticesUpdateViewService = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Services.IOutlineVerticesUpdateViewService;
using OutlineVerticesUpdateService = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Services.OutlineVerticesUpdateService;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    [Export(typeof(IPluginDependencyContainerConfigurator))]
    public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
    {
        public override void Configure(IDependencyContainer hostContainer, Autofac.ContainerBuilder builder)
        {
            // One singleton registration is exposed under two interfaces, so both resolve to the
            // same OutlineVerticesUpdateService object.
            builder.RegisterType<OutlineVerticesUpdateService>().As<DataModel.Contracts.IOutlineVerticesUpdateService>().As<IOutlineVerticesUpdateViewService>().SingleInstance();
            builder.RegisterType<PcbPropertyResourceProvider>().As<IPropertyResourceProvider>().SingleInstance();
            // A single PcbViewProvider matters because the toolbars created by its Initialize live
            // on that instance.
            builder.RegisterType<PcbViewProvider>().As<IPcbViewProvider>().SingleInstance();
            // No lifetime is set, so Autofac creates a new view model of each matching type on
            // every resolve.
            builder.RegisterAssemblyTypes(ThisAssembly).Where(x => x.IsAssignableTo<IViewModel>()).As<IViewModel>();


            RegisterHostInstance<IAnalyticsService>(hostContainer, builder);
            RegisterHostInstance<IChangeAccumulationService>(hostContainer, builder);
            RegisterHostInstance<Common.IColorService>(hostContainer, builder);
            RegisterHostInstance<IEventAggregator>(hostContainer, builder);
            RegisterHostInstance<IHostingInteractionService>(hostContainer, builder);
            RegisterHostInstance<ILayerHelperService>(hostContainer, builder);
            RegisterHostInstance<ISettingsService>(hostContainer, builder);
            RegisterHostInstance<Edp.Interfaces.DataHelpers.IVaultHelperService>(hostContainer, builder);
            RegisterHostInstance<IViewRepresentationService>(hostContainer, builder);
            RegisterHostTypes<IViewModel>(hostContainer, builder);
        }
    }
}
