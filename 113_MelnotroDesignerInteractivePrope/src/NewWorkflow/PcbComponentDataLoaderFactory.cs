/*
 * Holds the vault item service and colour service once, so each loader can be created from just a
 * component array.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Edp.Classes.Vault;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

/// <summary>
/// Factory of Vault and revision data loader.
/// </summary>
internal class PcbComponentDataLoaderFactory
{
    private readonly VaultItemService vaultItemService;
    private readonly IColorService colorService;

    public PcbComponentDataLoaderFactory(VaultItemService vaultItemService, IColorService colorService)
    {
        this.vaultItemService = vaultItemService;
        this.colorService = colorService;
    }

    /// <summary>
    /// Returns a new loader on every call. All loaders from one factory share the same two
    /// services.
    /// </summary>
    public PcbComponentDataLoader Create(PcbComponentDataObject[] components)
        => new(components, vaultItemService, colorService);
}
