// Stand-in for the analyzer engine's PDNAnalyzer.Data.CsvViasResult: the solver's via results.
using System.Collections.Generic;
using System.Linq;
using PDNA.DataModel;

namespace PDNAnalyzer.Data
{
    public class CsvViasResult
    {
        public List<CsvViaResultItem> ViasResult { get; } = new List<CsvViaResultItem>();

        /// <summary>The vias on the network's power and ground nets.</summary>
        public IEnumerable<CsvViaResultItem> GetResultItemsByNetwork(NetworkModel network)
        {
            var nets = new HashSet<string>(network.PowerNets.Concat(network.GroundNets).Select(x => x.Name));
            return ViasResult.Where(x => nets.Contains(x.Net));
        }
    }
}
