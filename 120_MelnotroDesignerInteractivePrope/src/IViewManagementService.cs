namespace Melnotro.Designer.InteractiveProperties.Views;

using System.Collections.Generic;
using System.Windows.Controls;
using Contracts;
using Contracts.Common;

/// <summary>
/// Hands out the views for view models and the shared resources of the providers' views.
/// </summary>
public interface IViewManagementService
{
    void Initialize();

    void AddResourceProviders(IEnumerable<IPropertyResourceProvider> resourceProviders);

    UserControl GetViewForViewModel(IViewModel viewModel, DisplayMode displayMode = DisplayMode.Default, bool isWarmup = false);

    UserControl GetEmptySelectionView();
}
