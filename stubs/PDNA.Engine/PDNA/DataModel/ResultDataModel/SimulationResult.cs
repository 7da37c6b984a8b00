// Stand-in for the analyzer engine's result model PDNA.DataModel.ResultDataModel: what one DC solve of a simulator's
// networks gives (see PDNAnalyzer.SimulationEngine.DCSolver).
using System.Collections.Generic;
using System.Linq;
using PDNAnalyzer.Data;

namespace PDNA.DataModel.ResultDataModel
{
    public class SimulationResult
    {
        public List<NetworkResult> NetworkResults { get; } = new List<NetworkResult>();

        public List<PinObjectResult> PinsResult { get; } = new List<PinObjectResult>();

        public CsvViasResult CsvViasResult { get; } = new CsvViasResult();

        public IEnumerable<ViaResult> ViasResult => CsvViasResult.ViasResult;

        /// <summary>The copper field of the layers; the stand-in solves no field, so it holds no children.</summary>
        public JsonResult JsonResult { get; } = new JsonResult();

        public double TotalPowerConsumption { get; set; }

        /// <summary>The network's result; a network that was not solved has an empty one.</summary>
        public NetworkResult GetNetworkResult(NetworkModel network)
        {
            return NetworkResults.FirstOrDefault(x => x.Network == network) ?? new NetworkResult(network);
        }

        public IEnumerable<ViaResult> FindViaResultsForNetwork(NetworkModel network)
        {
            return CsvViasResult.GetResultItemsByNetwork(network);
        }
    }
}
