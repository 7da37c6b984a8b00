/*
 * Registers the constraints-manager plugin's services in the host's Autofac builder. The class is
 * exported through MEF, and Configure adds the property provider, data object factory and resource
 * provider as singletons. Every IViewModel type in this assembly is registered too, and the host
 * container's view representation service and view model types are passed through the base
 * helpers.
 */
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Autofac;
using InteractiveProperties.Providers.CM.DataModel;
using InteractiveProperties.Providers.CM.DataModel.Contracts;

namespace InteractiveProperties.Providers.CM.Views
{
    [Export(typeof(IPluginDependencyContainerConfigurator))]
    public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
    {
        public override void Configure(IDependencyContainer hostContainer, ContainerBuilder builder)
        {
            builder.RegisterType<CmPropertyProvider>().As<IPropertyProvider>().SingleInstance();
            builder.RegisterType<CmDataObjectFactory>().As<ICmDataObjectFactory>().SingleInstance();
            builder.RegisterType<CmPropertyResourceProvider>().As<IPropertyResourceProvider>().SingleInstance();
            builder.RegisterAssemblyTypes(ThisAssembly).Where(x => x.IsAssignableTo<IViewModel>()).As<IViewModel>();

            RegisterHostInstance<IViewRepresentationService>(hostContainer, builder);
            RegisterHostTypes<IViewModel>(hostContainer, builder);
        }
    }
}
