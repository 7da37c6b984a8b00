/*
 * Holds three process-wide services as static properties, filled from the container by Initialize.
 * Until Initialize runs they stay null, and a later call replaces all three with fresh
 * resolutions.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views;

public class BaseViewModelDependenciesProvider
{
    public static IAnalyticsService AnalyticsService { get; private set; }
    public static IChangeAccumulationService ChangeAccumulationService { get; private set; }
    public static IFactoryPropertyViewModel FactoryPropertyViewModel { get; private set; }

    public static void Initialize(IDependencyContainer container)
    {
        AnalyticsService = container.Resolve<IAnalyticsService>();
        ChangeAccumulationService = container.Resolve<IChangeAccumulationService>();
        FactoryPropertyViewModel = container.Resolve<IFactoryPropertyViewModel>();
    }
}
