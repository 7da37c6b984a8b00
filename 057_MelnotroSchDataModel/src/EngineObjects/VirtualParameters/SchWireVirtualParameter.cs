/*
 * Gives a wire's virtual parameter its default place, the midpoint between the wire's first two
 * vertices, and makes fresh instances of itself when the engine asks for one.
 */
using Rt_Schematic;
using rt_basic;

namespace Melnotro.Sch.DataModel.EngineObjects.VirtualParameters
{
    /// <summary>
    /// Virtual parameter of a wire, placed at the middle of the wire's first segment.
    /// </summary>
    public class SchWireVirtualParameter : SchVirtualParameter
    {
        public SchWireVirtualParameter()
        {
            Init();
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return new SchWireVirtualParameter();
        }

        protected override TLocation GetDefaultLocation(ISch_BasicContainer container)
        {
            if (!(container is SchWire wire) || wire.GetState_VerticesCount() == 0)
            {
                return default;
            }
            // Vertices are counted from 1; a one-vertex wire uses that vertex for both ends, and
            // vertices (0,0) and (100,40) give (50,20).
            TLocation first = wire.GetState_Vertex(1);
            TLocation second = wire.GetState_VerticesCount() > 1 ? wire.GetState_Vertex(2) : first;
            return new TLocation { X = (first.X + second.X) / 2, Y = (first.Y + second.Y) / 2 };
        }
    }
}
