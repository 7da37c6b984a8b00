/*
 * Holds a named network's power and ground nets, each list free of duplicates, plus the device
 * models on the network. The nets are exposed only as sequences and change only through the add
 * and clear methods.
 */
using System.Collections.Generic;

namespace PDNA.DataModel
{
    /// <summary>
    /// A power network: its power and ground nets and the devices modelled on them.
    /// </summary>
    public class NetworkModel
    {
        private readonly List<NetObject> powerNets = new List<NetObject>();
        private readonly List<NetObject> groundNets = new List<NetObject>();

        public string Name { get; set; }

        public IEnumerable<NetObject> PowerNets => powerNets;

        public IEnumerable<NetObject> GroundNets => groundNets;

        public IList<CompPinModel> PinModels { get; } = new List<CompPinModel>();

        public void AddPowerNet(NetObject net)
        {
            // Contains uses reference equality because NetObject does not override Equals. Two
            // objects with the same UniqueID are therefore both added.
            if (!powerNets.Contains(net))
            {
                powerNets.Add(net);
            }
        }

        public void AddGroundNet(NetObject net)
        {
            if (!groundNets.Contains(net))
            {
                groundNets.Add(net);
            }
        }

        public void ClearPowerNets()
        {
            powerNets.Clear();
        }

        public void ClearGroundNets()
        {
            groundNets.Clear();
        }
    }
}
