// Stand-in for the analyzer engine's PDNAnalyzer.Data.JsonResult: the copper field of the board's layers, as
// triangles with their current densities. The stand-in solver solves no field, so a run leaves it empty.
using System.Collections.Generic;
using System.Linq;
using PDNA.DataModel;
using PDNAnalyzer.Data.Common;

namespace PDNAnalyzer.Data
{
    public class JsonResult
    {
        public List<JsonResultChild> Children { get; } = new List<JsonResultChild>();

        public List<JsonResultChild> GetAllChildren(NetObject net, LayerObject layer)
        {
            return Children.Where(x => x.Net == net.Name && x.Layer == layer).ToList();
        }

        public List<JsonResultChild> GetAllChildrenByLayerObject(LayerObject layer)
        {
            return Children.Where(x => x.Layer == layer).ToList();
        }

        /// <summary>The children on the network's nets: the copper shapes, the via barrels or both.</summary>
        public List<JsonResultChild> GetAllChildrenByNetwork(NetworkModel network, bool nonVias, bool vias)
        {
            var nets = new HashSet<string>(network.PowerNets.Concat(network.GroundNets).Select(x => x.Name));
            return Children.Where(x => nets.Contains(x.Net) && (x.IsVia ? vias : nonVias)).ToList();
        }

        /// <summary>The box around the children of the layer, or of all layers for null.</summary>
        public BoundBox GetChildrenBounds(LayerObject layer)
        {
            var box = new BoundBox();
            foreach (JsonResultChild child in Children.Where(x => layer == null || x.Layer == layer))
            {
                foreach (double[] vertex in child.Vertices)
                {
                    box.Include(vertex[0], vertex[1]);
                }
            }
            return box;
        }
    }
}
