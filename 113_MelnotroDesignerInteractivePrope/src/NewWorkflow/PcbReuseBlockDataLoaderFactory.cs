/*
 * Builds a reuse block data loader for a selection of PCB components and hands it the vault item
 * service and colour service this factory was given.
 */
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Edp.Classes.Vault;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

internal class PcbReuseBlockDataLoaderFactory
{
    /// <summary>
    /// Both services are only passed through; each Create call makes a new loader over the
    /// components' block infos, in their order, with duplicates kept.
    /// </summary>
    private readonly VaultItemService vaultItemService;
    private readonly IColorService colorService;

    public PcbReuseBlockDataLoaderFactory(VaultItemService vaultItemService, IColorService colorService)
    {
        this.vaultItemService = vaultItemService;
        this.colorService = colorService;
    }

    /// <summary>A loader of the reuse blocks the components were placed from.</summary>
    public PcbReuseBlockDataLoader Create(PcbComponentDataObject[] components)
        => new(components.Select(c => c.ReusableBlockInfo).ToArray(), vaultItemService, colorService);
}
