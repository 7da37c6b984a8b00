using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// A property view or item whose objects come from vault item revisions.
    /// </summary>
    public interface IVaultSource
    {
        IEnumerable<IVaultItemRevision> ItemRevisions { get; }
    }
}
