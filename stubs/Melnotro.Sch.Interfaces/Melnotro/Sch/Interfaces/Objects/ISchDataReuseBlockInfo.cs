// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataReuseBlockInfo: a reuse block placed on a sheet, with the vault items it came from and its parts.
using System.Collections.Generic;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataReuseBlockInfo
    {
        bool IsDissolved { get; }
        string GetId();
        string GetBlockVaultGuid();
        string GetBlockItemGuid();
        string GetBlockItemRevisionGuid();
        string GetSchSnippetVaultGuid();
        string GetSchSnippetItemGuid();
        string GetSchSnippetItemRevisionGuid();
        List<ISchDataReuseBlockPartInfo> GetPartInfoList();
    }
}
