/*
 * Registers this plugin's services in an Autofac container builder when the host configures its
 * container. Three services become single shared instances, every IDataObject type in this
 * assembly is registered by scanning, and host-side services and data object types are passed
 * through base-class helpers. The Export attribute lets MEF find the class as an
 * IPluginDependencyContainerConfigurator.
 */
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Autofac;
using InteractiveProperties.Providers.SCH.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH
{
    [Export(typeof(IPluginDependencyContainerConfigurator))]
    public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
    {
        public override void Configure(IDependencyContainer hostContainer, ContainerBuilder builder)
        {
            builder.RegisterType<NavigationSchService>().As<INavigationSchService>().SingleInstance();

            builder.RegisterType<SchDataObjectFactory>().As<ISchDataObjectFactory>().SingleInstance();

            // One registration with two As clauses, so both interfaces resolve to the same single
            // instance.
            builder.RegisterType<SchPropertyProvider>().As<IPropertyProvider>().As<ISchPropertyProvider>().SingleInstance();

            // Scanned types get Autofac's default lifetime, so each resolution creates a new data
            // object.
            builder
                .RegisterAssemblyTypes(ThisAssembly)
                .Where(x => x.IsAssignableTo<IDataObject>())
                .As<IDataObject>();

            RegisterHostInstance<IDataObjectHelper>(hostContainer, builder);
            RegisterHostInstance<IEdpDataObjectHelper>(hostContainer, builder);
            RegisterHostInstance<IUiService>(hostContainer, builder);
            RegisterHostInstance<IViewRepresentationService>(hostContainer, builder);
            // Gives the host container's IDataObject types to the same builder as this assembly's
            // scanned types.
            RegisterHostTypes<IDataObject>(hostContainer, builder);
        }
    }
}
