// Stand-in for the part search engine contract Melnotro.Edp.PartSearch.Engine.Interfaces.IVaultStatictics: usage statistics sent to a vault.
using System.Collections.Generic;

namespace Melnotro.Edp.PartSearch.Engine.Interfaces
{
    public interface IVaultStatictics
    {
        void SendStatistic(string vaultGuid, IEnumerable<string> revisionGuids, string action);
        void SendStatistic(string vaultGuid, string revisionGuid, string action);
    }
}
