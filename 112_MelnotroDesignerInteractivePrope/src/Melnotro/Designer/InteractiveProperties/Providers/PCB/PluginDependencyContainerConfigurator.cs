/*
 * Exposes this plugin's Autofac registrations to the host. It registers the PCB services,
 * navigation and helper types as singletons, scans this assembly for data object types, and then
 * registers host-provided service instances and host data object types into the same builder.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Edp.Interfaces.DataHelpers;
using Autofac;
using System.ComponentModel.Composition;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB;

/// <summary>
/// MEF finds this configurator through the Export attribute, keyed on the configurator interface
/// rather than the concrete class.
/// </summary>
[Export(typeof(IPluginDependencyContainerConfigurator))]
public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
{

    public override void Configure(IDependencyContainer hostContainer, ContainerBuilder builder)
    {
        // Registration of types using Autofac API.
        builder.RegisterType<NavigationPcbService>().As<INavigationPcbService>().SingleInstance();
        builder.RegisterType<PcbDataObjectFactory>().As<IPcbDataObjectFactory>().SingleInstance();
        // A single registration serves both helper interfaces, so resolving either one returns the
        // same singleton instance.
        builder.RegisterType<PcbDataObjectHelper>().As<IPcbDataObjectHelper>().As<IDataObjectHelper>().SingleInstance();
        builder.RegisterType<PcbPropertyProvider>().As<IPropertyProvider>().SingleInstance();
        // These registrations have no lifetime modifier, so Autofac's default applies and every
        // resolve creates a new data object. Each type in this assembly that is assignable to
        // IDataObject is registered.
        builder.RegisterAssemblyTypes(ThisAssembly).Where(x => x.IsAssignableTo<IDataObject>()).As<IDataObject>();

        // Registration of host services instances.
        RegisterHostInstance<IDataObjectFactory>(hostContainer, builder);
        RegisterHostInstance<IPcbHelperService>(hostContainer, builder);
        RegisterHostInstance<IProjectParametersService>(hostContainer, builder);
        RegisterHostInstance<ISchHelperService>(hostContainer, builder);
        RegisterHostInstance<IUiService>(hostContainer, builder);
        RegisterHostInstance<IVaultHelperService>(hostContainer, builder);
        RegisterHostInstance<IViewRepresentationService>(hostContainer, builder);

        // Registration of host services.
        RegisterHostTypes<IDataObject>(hostContainer, builder);
    }
}
