// Stand-in for the host BOM engine's Melnotro.ActiveBOM.ActiveBomManager: a BomDoc's manager that holds the sourcing it is given.
using System.Collections.Generic;
using System.Linq;
using Melnotro.ActiveBOM.Catalog;
using Melnotro.ActiveBOM.Options;
using Melnotro.BOM;
using Melnotro.BOM.Repository;

namespace Melnotro.ActiveBOM
{
    public class ActiveBomManager : BomManager, IActiveBomManager
    {
        public ActiveBomManager(IBomRepository repository) : base(repository)
        {
        }

        public new ActiveBomManagerOptions Options { get; } = new ActiveBomManagerOptions();

        IActiveBomManagerOptions IActiveBomManager.Options => Options;

        IBomManagerOptions IBomManager.Options => Options;

        public List<IBomCheckIssueLevel> IssueLevels { get; } = new List<IBomCheckIssueLevel>();

        /// <summary>Solutions by catalog item unique id.</summary>
        public Dictionary<string, List<IPrioritySolution>> Solutions { get; } = new Dictionary<string, List<IPrioritySolution>>();

        public IEnumerable<IBomCheckIssueLevel> GetBomCheckIssueLevels() => IssueLevels;

        public IEnumerable<IPrioritySolution> GetPrioritySolutions(IActiveBomCatalogItem catalogItem, string variant) =>
            catalogItem != null && Solutions.TryGetValue(catalogItem.UniqueId, out var solutions) ? solutions : Enumerable.Empty<IPrioritySolution>();
    }
}
