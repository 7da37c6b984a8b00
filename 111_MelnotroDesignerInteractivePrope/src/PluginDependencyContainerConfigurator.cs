/*
 * Registers this plugin's services with Autofac. The LSM property provider and resource provider
 * are registered as single shared instances, along with every IViewModel type in this assembly.
 * Base-class helpers are then called with the host container for IViewRepresentationService and
 * IViewModel.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Autofac;
using System;
using System.ComponentModel.Composition;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views
{
  /// <summary>
  /// MEF export under IPluginDependencyContainerConfigurator, so composition can find this
  /// configurator.
  /// </summary>
  [Export(typeof(IPluginDependencyContainerConfigurator))]
  public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
  {

    public override void Configure(IDependencyContainer hostContainer, ContainerBuilder builder)
    {
      builder.RegisterType<LsmPropertyProvider>().As<IPropertyProvider>().SingleInstance();
      builder.RegisterType<LsmPropertyResourceProvider>().As<IPropertyResourceProvider>().SingleInstance();
      // No lifetime is set, so Autofac's default of a new instance per resolution applies to these
      // view models.
      builder.RegisterAssemblyTypes(base.ThisAssembly).Where((Type x) => x.IsAssignableTo<IViewModel>()).As<IViewModel>();

      // LsmPropertyProvider's constructor takes an IViewRepresentationService, and none of the
      // registrations above provide one.
      RegisterHostInstance<IViewRepresentationService>(hostContainer, builder);
      RegisterHostTypes<IViewModel>(hostContainer, builder);
    }
  }
}
