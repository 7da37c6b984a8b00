using System.Collections.Generic;
using System.Linq;

namespace PDNA.DataModel
{
    /// <summary>
    /// Finds how a source net reaches a load net through the components that join two nets
    /// (series resistors, ferrites, inductors).
    /// </summary>
    public class NetPathFinder
    {
        private readonly List<NetObject> nets;
        private readonly IEnumerable<ComponentObject> components;

        public NetPathFinder(IEnumerable<NetObject> nets, IEnumerable<ComponentObject> components)
        {
            this.nets = nets.ToList();
            this.components = components;
        }

        /// <summary>
        /// The nets of the shortest path from source to load, both included; empty when the load
        /// can't be reached.
        /// </summary>
        public IEnumerable<NetObject> GetConnectPath(NetObject sourceNet, NetObject loadNet)
        {
            var previous = new Dictionary<NetObject, NetObject> { { sourceNet, null } };
            var queue = new Queue<NetObject>();
            queue.Enqueue(sourceNet);
            while (queue.Count > 0)
            {
                NetObject net = queue.Dequeue();
                if (net == loadNet)
                {
                    var path = new List<NetObject>();
                    for (NetObject step = loadNet; step != null; step = previous[step])
                    {
                        path.Insert(0, step);
                    }
                    return path;
                }

                foreach (NetObject next in Neighbours(net).Where(x => !previous.ContainsKey(x)))
                {
                    previous[next] = net;
                    queue.Enqueue(next);
                }
            }

            return new List<NetObject>();
        }

        /// <summary>
        /// For each pair of neighbouring nets on the path, named "from-to", the components that
        /// join them as enabled passives.
        /// </summary>
        public IDictionary<string, IList<PassiveModel>> RetreivePassivesInfo(NetObject sourceNet, NetObject loadNet)
        {
            var passives = new Dictionary<string, IList<PassiveModel>>();
            List<NetObject> path = GetConnectPath(sourceNet, loadNet).ToList();
            for (int i = 0; i + 1 < path.Count; i++)
            {
                NetObject from = path[i], to = path[i + 1];
                passives[from.Name + "-" + to.Name] = components.Where(x => Joins(x, from, to)).Select(x => new PassiveModel
                {
                    PowerTerminal = TerminalModelUtils.CreateTerminalModel(from, x, null),
                    GroundTerminal = TerminalModelUtils.CreateTerminalModel(to, x, null),
                    Enable = true,
                    Resistance = x.Resistance
                }).ToList();
            }

            return passives;
        }

        private IEnumerable<NetObject> Neighbours(NetObject net)
        {
            return nets.Where(other => other != net && components.Any(x => Joins(x, net, other)));
        }

        private static bool Joins(ComponentObject component, NetObject net1, NetObject net2)
        {
            return component.Pins.Count == 2 && component.Pins.Any(x => x.Net == net1.Name) && component.Pins.Any(x => x.Net == net2.Name);
        }
    }
}
