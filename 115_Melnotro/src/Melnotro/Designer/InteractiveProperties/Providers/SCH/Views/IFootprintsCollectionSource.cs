/*
 * Contract a footprint view uses to reload and fetch footprint wrappers, list footprint sources,
 * and ask whether the component is linked to a vault and whether generic mode is available.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

public interface IFootprintsCollectionSource : IViewModel
{
    void ReloadFootprints(bool forceReloadCurrentFootprint = false);
    SchFootprintWrapperCollection GetFootprints();

    IEnumerable<IFootprintSource> GetFootprintSources();
    bool IsSheetComponentLinkedToVault();
    bool IsGenericModeAvailable();
} 
