/*
 * Builds a tree of power networks, where a network's children are the networks its voltage
 * regulators feed, and reports each network's depth. The building constructor first hangs every
 * network under a root that has no network, then moves each regulator's output network under its
 * input network. GetNetworksLevelsMap recomputes the levels from the root and maps each network to
 * its depth.
 */
using System.Collections.Generic;
using System.Linq;

using PDNA.DataModel;

namespace PDNAnalyzer.Source_Code.Report.Utils
{
    public class NetworksVRMTree
    {
        public NetworkModel OwnNetwork { get; private set; }
        public NetworksVRMTree Parent { get; private set; }
        public List<NetworksVRMTree> Children { get; private set; }
        public int Level { get; private set; }

        public NetworksVRMTree(NetworkModel ownNetwork, NetworksVRMTree parentNode)
        {
            OwnNetwork = ownNetwork;

            Parent = parentNode;
            if (Parent != null)
            {
                Parent.AddChild(this);
            }

            Children = new List<NetworksVRMTree>();

            Level = 0;
        }

        public void AddChild(NetworksVRMTree child)
        {
            // A node has only one parent: adding it moves it out of its previous parent's
            // children, so an output network fed by several regulators ends up under the last one
            // processed.
            if (child.Parent != null)
            {
                child.Parent.Children.Remove(child);
            }
            child.Parent = this;

            Children.Add(child);
        }

        /// <summary>
        /// Constructor method which creates root tree node and builds the 
        /// entire tree creating every node based on the network list
        /// </summary>
        public NetworksVRMTree(IList<VoltageRegulatorModel> voltageRegulators, IList<NetworkModel> networks)
        {
	        OwnNetwork = null;

	        Parent = null;

	        Children = new List<NetworksVRMTree>();

	        Level = 0;

	        Dictionary<NetworkModel, NetworksVRMTree> networksTrees = new Dictionary<NetworkModel, NetworksVRMTree>();
	        foreach (NetworkModel network in networks)
	        {
		        networksTrees.Add(network, new NetworksVRMTree(network, this));
	        }

	        foreach (VoltageRegulatorModel vrm in voltageRegulators)
			{
				// Regulators whose input or output network is not in the list are skipped; a
				// network listed twice makes the dictionary Add above throw.
				NetworkModel inNetwork = networks.FirstOrDefault(x => x == vrm.InNetwork);
				if (inNetwork != null)
				{
					NetworkModel outNetwork = networks.FirstOrDefault(x => x == vrm.OutNetwork);
					if (outNetwork != null)
					{
						networksTrees[inNetwork].AddChild(networksTrees[outNetwork]);
					}
				}
			}
		}

		public void CollectAllNodes(List<NetworksVRMTree> collection)
		{
			collection.Add(this);
			foreach (NetworksVRMTree child in Children)
			{
				child.CollectAllNodes(collection);
			}
		}

		public void RefreshLevel()
		{
			Level = (Parent == null) ? 0 : (Parent.Level + 1);
			foreach (NetworksVRMTree child in Children)
			{
				child.RefreshLevel();
			}
		}

		/// <summary>
		/// Returns a Dictionary containing all NetworkModels in the tree as keys
		/// and their respective level in the three as their value 
		/// </summary>
		public Dictionary<NetworkModel, int> GetNetworksLevelsMap()
		{
			List<NetworksVRMTree> allNodes = new List<NetworksVRMTree>();
			CollectAllNodes(allNodes);

			// Levels are recomputed here, so they are correct whatever order the nodes were moved
			// in. Root-level networks get 1, a network fed from one of them gets 2, and the root,
			// which has no network, is left out.
			RefreshLevel();
			Dictionary<NetworkModel, int> result = new Dictionary<NetworkModel, int>();
			foreach (NetworksVRMTree node in allNodes)
			{
				if (node.OwnNetwork != null)
				{
					result.Add(node.OwnNetwork, node.Level);
				}
			}
			return result;
		}

	}
}
