// Stand-in for the host BOM engine's Melnotro.ActiveBOM.IActiveBomManager: the manager of a BomDoc, with sourcing.
using System.Collections.Generic;
using Melnotro.ActiveBOM.Catalog;
using Melnotro.ActiveBOM.Options;
using Melnotro.BOM;

namespace Melnotro.ActiveBOM
{
    public interface IActiveBomManager : IBomManager
    {
        new IActiveBomManagerOptions Options { get; }

        IEnumerable<IBomCheckIssueLevel> GetBomCheckIssueLevels();

        IEnumerable<IPrioritySolution> GetPrioritySolutions(IActiveBomCatalogItem catalogItem, string variant);
    }
}
