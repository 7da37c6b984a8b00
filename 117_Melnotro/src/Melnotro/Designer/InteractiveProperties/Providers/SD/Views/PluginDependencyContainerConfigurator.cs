/*
 * Registers the SD provider's services in an Autofac container for a host that finds this
 * configurator through its MEF export. The provider, its resource provider and the data-object
 * factory are singletons. Every IViewModel type in this assembly is registered by scanning.
 * Services the host owns, and the host's view model types, are registered from the host container
 * so SD components can depend on them.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;

using Autofac;
using Autofac.Features.Scanning;

using System.ComponentModel.Composition;

using Melnotro.Edp.Interfaces.DataHelpers;
using InteractiveProperties.Providers.SD.Views;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    [Export(typeof(IPluginDependencyContainerConfigurator))]
    public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
    {
        public override void Configure(IDependencyContainer hostContainer, ContainerBuilder builder)
        {
            builder.RegisterType<SdPropertyResourceProvider>().As<IPropertyResourceProvider>().SingleInstance();
            builder.RegisterType<SdPropertyProvider>().As<IPropertyProvider>().SingleInstance();
            builder.RegisterType<SdDataObjectFactory>().As<ISdDataObjectFactory>().SingleInstance();
            // Scanning picks up SdArcViewModel, SdCircleViewModel and any other IViewModel here
            // without listing them. With no lifetime given, Autofac creates a new instance per
            // resolution.
            builder
                .RegisterAssemblyTypes(ThisAssembly)
                .Where(x => x.IsAssignableTo<IViewModel>())
                .As<IViewModel>();
            this.RegisterHostInstance<IDataObjectHelper>(hostContainer, builder);
            this.RegisterHostInstance<IColorService>(hostContainer, builder);
            this.RegisterHostInstance<IVaultHelperService>(hostContainer, builder);
            // SdPropertyProvider takes an IViewRepresentationService in its constructor, so this
            // registration must be present for the provider to resolve.
            this.RegisterHostInstance<IViewRepresentationService>(hostContainer, builder);
            this.RegisterHostTypes<IViewModel>(hostContainer, builder);
        }
    }
}
