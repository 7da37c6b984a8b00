using System;
using System.ComponentModel.Composition;
using Autofac;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.Providers.VM.Views
{
    /// <summary>
    /// Found by the host through its MEF export: adds the variant manager's view models to the
    /// plugin's Autofac container, one new instance per resolve.
    /// </summary>
    [Export(typeof(IPluginDependencyContainerConfigurator))]
    public class PluginDependencyContainerConfigurator : PluginDependencyContainerConfiguratorBase
    {
        public override void Configure(IDependencyContainer hostContainer, ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(ThisAssembly).Where((Type x) => x.IsAssignableTo<IViewModel>()).As<IViewModel>();

            RegisterHostTypes<IViewModel>(hostContainer, builder);
        }
    }
}
