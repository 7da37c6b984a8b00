using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Server
{
  internal class PluginInstaller
  {
    private readonly IPropertyProviderManager propertyProviderManager;
    private readonly IViewRepresentationService viewRepresentationService;

    public PluginInstaller(IPropertyProviderManager propertyProviderManager, IViewRepresentationService viewRepresentationService)
    {
      // Init members
      this.propertyProviderManager = propertyProviderManager;
      this.viewRepresentationService = viewRepresentationService;
    }

    /// <summary>
    /// All three collections are resolved before anything is registered, so a failed resolution
    /// leaves the manager and the view service untouched.
    /// </summary>
    public void Install(IDependencyContainer pluginContainer)
    {
      // Load property providers and register them in the Property Provider Manager
      var propertyProviders = pluginContainer.ResolveAll<IPropertyProvider>();
      
      // Load resources used by views
      var propertyResourceProviders = pluginContainer.ResolveAll<IPropertyResourceProvider>();

      // Load view models
      var viewModels = pluginContainer.ResolveAll<IViewModel>();

      // Register property providers
      foreach (var propertyProvider in propertyProviders)
      {
        // Providers are registered one at a time; an exception partway through leaves the earlier
        // ones registered.
        propertyProviderManager.RegisterProvider(propertyProvider);
      }

      // Register view models and resources used by them
      viewRepresentationService.RegisterPlugin(propertyResourceProviders, viewModels, pluginContainer);
    }
  }
}
