using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using RT_Workspace;

namespace Melnotro.Designer.InteractiveProperties.Common.Implementation.ReusableBlockInfos;

/// <summary>
/// The vault item revision of the reuse block a component was placed from; Empty stands for a
/// component that belongs to no reuse block.
/// </summary>
public class ReusableBlockInfo : IVaultItemRevision
{
    public static readonly ReusableBlockInfo Empty = new ReusableBlockInfo(null, null);

    public ReusableBlockInfo(IReuseBlock reuseBlock, object owner)
    {
        ReuseBlock = reuseBlock;
        Owner = owner;
    }

    public IReuseBlock ReuseBlock { get; }

    public object Owner { get; }

    public string VaultGUID { get; set; }

    public string ItemGUID { get; set; }

    public string RevisionGUID { get; set; }
}
