/*
 * Registers the harness plugin's services in the Autofac container builder, and is exported
 * through MEF so the host can find it. The navigation service, harness factory and property
 * provider are single instances; data object types from both the schematic data-model assembly and
 * this assembly are registered as IDataObject, and helper services are registered from the host
 * container.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.Harness;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Autofac;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using InteractiveProperties.Providers.SCH.Contracts;
using Common = Melnotro.Designer.InteractiveProperties.Common;
using Wrappers = InteractiveProperties.Providers.Harness.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness
{
    [Export(typeof(IPluginDependencyContainerConfigurator))]
    public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
    {
        private Assembly SchDataModelAssembly => typeof(SchLabelDataObject).Assembly;

        public override void Configure(IDependencyContainer hostContainer, ContainerBuilder builder)
        {
            builder.RegisterType<NavigationSchService>().As<INavigationSchService>().SingleInstance();
            builder.RegisterType<HarnessDataObjectFactory>().As<IHarnessDataObjectFactory>().SingleInstance();
            // One shared instance serves both IPropertyProvider and ISchPropertyProvider.
            builder.RegisterType<HarnessPropertyProvider>().As<IPropertyProvider>().As<ISchPropertyProvider>().SingleInstance();

            // Without SingleInstance these registrations use Autofac's default of a new instance
            // per resolve.
            builder.RegisterAssemblyTypes(SchDataModelAssembly)
                .Where(x => x.IsAssignableTo<IDataObject>())
                .As<IDataObject>();

            builder.RegisterAssemblyTypes(ThisAssembly)
                .Where(x => x.IsAssignableTo<IDataObject>())
                .Except<Wrappers.SchPhysicalModelWrapper>()
                .As<IDataObject>();

            RegisterHostInstance<IDataObjectHelper>(hostContainer, builder);
            RegisterHostInstance<Common.IEdpDataObjectHelper>(hostContainer, builder);
            RegisterHostInstance<IUiService>(hostContainer, builder);
            RegisterHostInstance<IViewRepresentationService>(hostContainer, builder);
            RegisterHostTypes<IDataObject>(hostContainer, builder);
        }
    }
}
