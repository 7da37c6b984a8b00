using System.Collections.Generic;
using System.Diagnostics;
using Melnotro.Edp.PartSearch.Engine.Interfaces;

namespace Melnotro.Edp.PartSearch.Plugin.ServiceHost
{
    /// <summary>
    /// Records what was downloaded or acquired from a vault, to the trace.
    /// </summary>
    internal class VaultStatistics : IVaultStatictics
    {
        public void SendStatistic(string vaultGuid, IEnumerable<string> revisionGuids, string action)
        {
            foreach (var revisionGuid in revisionGuids)
            {
                SendStatistic(vaultGuid, revisionGuid, action);
            }
        }

        public void SendStatistic(string vaultGuid, string revisionGuid, string action) => Trace.WriteLine($"{action}: {vaultGuid}/{revisionGuid}");
    }
}
