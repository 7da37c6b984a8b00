/*
 * Gathers the resources exported by property resource providers into a shared dictionary and hands
 * view creation to a view generator. Initialize resolves every registered provider from the
 * container, while AddResourceProviders also accepts providers passed in directly.
 */
namespace Melnotro.Designer.InteractiveProperties.Views;

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Contracts;
using Contracts.Common;

internal class ViewManagementService : IViewManagementService
{
    private readonly IDependencyContainer dependencyContainer;
    private readonly IViewGenerator viewGenerator;

    public ViewManagementService(IDependencyContainer dependencyContainer, IViewGenerator viewGenerator)
    {
        this.dependencyContainer = dependencyContainer;
        this.viewGenerator = viewGenerator;
    }

    #region Public Methods

    public void Initialize()
    {
        var resourceProviders = dependencyContainer.ResolveAll<IPropertyResourceProvider>();
        AddResourceProviders(resourceProviders);
    }

    public void AddResourceProviders(IEnumerable<IPropertyResourceProvider> resourceProviders)
    {
        // A null sequence is skipped, while an empty one still reaches SharedDictionaryManager as
        // an empty set.
        if (resourceProviders != null)
        {
            SharedDictionaryManager.AddResources(resourceProviders.Select(p => p.ExportResources()));
        }
    }

    public UserControl GetViewForViewModel(
        IViewModel viewModel,
        DisplayMode displayMode = DisplayMode.Default,
        bool isWarmup = false)
    {
        // The generator gets null as its first argument, and the `as` cast returns null when the
        // created view is not a UserControl.
        return viewGenerator.CreateView(null, viewModel, displayMode, isWarmup) as UserControl;
    }

    public UserControl GetEmptySelectionView()
    {
        // Each call builds a new instance rather than reusing one.
        return new EmptySelectionView();
    }

    #endregion Public Methods
}
