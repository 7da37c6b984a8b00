using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// A property view whose objects were placed from reuse blocks: the vault item revisions of
    /// those blocks, read by ReusableBlockViewModel.
    /// </summary>
    public interface IReuseBlockSource
    {
        IEnumerable<IVaultItemRevision> ItemRevisions { get; }
    }
}
