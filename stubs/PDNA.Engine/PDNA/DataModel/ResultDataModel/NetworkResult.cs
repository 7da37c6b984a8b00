// Stand-in for the analyzer engine's PDNA.DataModel.ResultDataModel.NetworkResult: the results of one network's devices.
using System.Collections.Generic;
using System.Linq;

namespace PDNA.DataModel.ResultDataModel
{
    public class NetworkResult
    {
        public NetworkResult(NetworkModel network)
        {
            Network = network;
        }

        public NetworkModel Network { get; }

        public List<CompPinResult> CompPinModelResults { get; } = new List<CompPinResult>();

        /// <summary>The power the network's loads draw, in W.</summary>
        public double PowerConsumption { get; set; }

        public IEnumerable<T> GetAllResultsByTypes<T>() where T : CompPinResult
        {
            return CompPinModelResults.OfType<T>();
        }

        public bool IsPassCritieria()
        {
            return CompPinModelResults.All(x => x.IsPassCritieria());
        }
    }
}
