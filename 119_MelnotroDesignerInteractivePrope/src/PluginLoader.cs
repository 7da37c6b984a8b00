using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;

using Autofac;
using Autofac.Core;
using Autofac.Core.Registration;
using Autofac.Features.ResolveAnything;
using Autofac.Integration.Mef;

namespace Melnotro.Designer.InteractiveProperties.Server
{
  internal class PluginLoader
  {
    private readonly IDependencyContainer hostContainer;

    public PluginLoader(IDependencyContainer hostContainer)
    {
      this.hostContainer = hostContainer;
    }

    /// <summary>
    /// Loads the plugin.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="searchPattern">The search pattern.</param>
    public IDependencyContainer LoadPlugin(string path, string searchPattern)
    {
      var containerBuilder = new ContainerBuilder();
    
      // Run the constructors on undefined concrete classes if there are enough information
      containerBuilder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());

      // Resolve configurators from path and configure the container
      var configurators = ResolveConfigurators(path, searchPattern).ToList();

      // Every configurator writes into the same builder, so with Autofac a later registration for
      // the same service becomes the default.
      foreach (var configurator in configurators)
      {
        // Plugin has access to the host Container and can try to extract anything from it.
        configurator.Configure(hostContainer, containerBuilder);
      }

      // The wrapper is registered as IDependencyContainer before Build, but it only becomes usable
      // after SetContainer below.
      var pluginContainer = new DependencyContainer();

      // register the container as well
      containerBuilder.RegisterInstance(pluginContainer).As<IDependencyContainer>();
      var container = containerBuilder.Build();
      pluginContainer.SetContainer(container);

      return pluginContainer;
    }

    private IEnumerable<IPluginDependencyContainerConfigurator> ResolveConfigurators(string path, string searchPattern)
    {
      // Parts come from assemblies in path that match searchPattern. This separate container only
      // creates the configurators, and nothing else from the catalog reaches the plugin container.
      var catalog = new DirectoryCatalog(path, searchPattern);
      var batch = new ContainerBuilder();

      batch.RegisterComposablePartCatalog(catalog);
      return batch.Build().Resolve<IEnumerable<IPluginDependencyContainerConfigurator>>();
    }
  }
}
