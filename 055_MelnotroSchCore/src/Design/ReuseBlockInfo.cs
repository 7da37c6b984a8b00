/*
 * Describes one reuse block: ids read from its data object plus the infos of its parts, from which
 * it tells whether the block is still intact. The copy constructor builds a new list of part-info
 * copies, while the copies still share the same data objects as the source.
 */
namespace Melnotro.Sch.Core.Design;

using System.Collections.Generic;
using System.Linq;

using Melnotro.Sch.Interfaces.Objects;

public class ReuseBlockInfo
{
    #region Constructors

    public ReuseBlockInfo(ISchDataReuseBlockInfo schData, IReadOnlyList<ReuseBlockPartInfo> partsInfos)
    {
        SchData = schData;

        // Null ids from the data object become empty strings.
        Id = schData.GetId() ?? string.Empty;
        VaultGuid = schData.GetBlockVaultGuid() ?? string.Empty;
        ItemGuid = schData.GetBlockItemGuid() ?? string.Empty;
        ItemRevisionGuid = schData.GetBlockItemRevisionGuid() ?? string.Empty;
        PartsInfos = partsInfos;
    }

    public ReuseBlockInfo(ReuseBlockInfo reuseBlockInfo)
    {
        SchData = reuseBlockInfo.SchData;

        Id = reuseBlockInfo.Id;
        VaultGuid = reuseBlockInfo.VaultGuid;
        ItemGuid = reuseBlockInfo.ItemGuid;
        ItemRevisionGuid = reuseBlockInfo.ItemRevisionGuid;
        // Each part is copied, so a copy's cached IsPresent can change apart from the source's.
        PartsInfos = new List<ReuseBlockPartInfo>(reuseBlockInfo.PartsInfos.Select(
            partInfo => new ReuseBlockPartInfo(partInfo)));
    }

    #endregion

    #region Properties

    public ISchDataReuseBlockInfo SchData { get; }

    public string Id { get; }

    public string VaultGuid { get; }

    public string ItemGuid { get; }

    public string ItemRevisionGuid { get; }

    /// <summary>
    /// Dissolved means that at least one part wasn't found on the sheet. This means that Reuse Block was
    /// manually modified.
    /// </summary>
    public bool IsDissolved => PartsInfos.Any(partInfo => !partInfo.IsPresent);

    /// <summary>
    /// The first constructor keeps the caller's list as given; an empty list makes IsDissolved
    /// false.
    /// </summary>
    public IReadOnlyList<ReuseBlockPartInfo> PartsInfos { get; }

    #endregion
}
