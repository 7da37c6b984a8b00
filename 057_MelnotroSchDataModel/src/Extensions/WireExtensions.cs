/*
 * Finds a wire's longest straight segment by measuring the distance between each pair of
 * consecutive vertices, and returns that segment's two end vertices.
 */
using rt_basic;
using SCHInterfaces;
using Melnotro.Sch.Base;

namespace Melnotro.Sch.DataModel.Extensions
{
    public static class WireExtensions
    {
        public static (TLocation, TLocation) FindLongestSegment(this IWire wire)
        {
            var count = wire.GetState_VerticesCount();
            var distance = 0.0;
            var index = 0;
            // Segments run from vertex i to i + 1 starting at i = 1; only a strictly larger
            // distance replaces the best one, so on a tie the earlier segment wins.
            for (var i = 1; i < count; i++)
            {
                var d = GeomUtils.CalculateDistance(wire.GetState_Vertex(i), wire.GetState_Vertex(i + 1));
                if (d > distance)
                {
                    distance = d;
                    index = i;
                }
            }

            return (wire.GetState_Vertex(index), wire.GetState_Vertex(index + 1));
        }
    }
}
