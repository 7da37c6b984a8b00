using System.Threading.Tasks;
using Melnotro.Edp.Interfaces.DataHelpers;

namespace Melnotro.Designer.InteractiveProperties.Common.Contracts
{
    /// <summary>
    /// A data object of a placed reuse block: the vault revision it stands on, its schematic and
    /// board snippets, and the update to another revision.
    /// </summary>
    public interface IReuseBlockVaultSourceDataObject : IVaultSourceDataObject, IVaultItemRevision
    {
        string SchSnippetRevisionGUID { get; }

        string SchSnippetItemGUID { get; }

        string PcbSnippetRevisionGUID { get; }

        string PcbSnippetItemGUID { get; }

        Task UpdateToVaultItemRevision(IVaultHelperService vaultHelperService, UpdateReuseBlockItemRevisionData updateData, int selectedObjectsCount);
    }
}
