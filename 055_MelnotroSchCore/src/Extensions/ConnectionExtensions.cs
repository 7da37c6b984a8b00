/*
 * Filters a connection's junctions by location, finds the segment under a point and formats a
 * wire's vertices as diagnostic text. Both filters walk GetJunctions in order: one compares each
 * junction with every earlier one, the other only with its nearest relevant predecessor.
 */
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;

namespace Melnotro.Sch.Core.Extensions
{
    public static class ConnectionExtensions
    {
        /// <summary>
        /// Keeps the first junction at each location, in original order, by scanning all earlier
        /// entries; locations A, B, A, C give A, B, C.
        /// </summary>
        public static IEnumerable<Junction> GetUniqueJunctions(this Connection connection)
        {
            var junctions = connection.GetJunctions();
            for (var i = 0; i < junctions.Count; i++)
            {
                var isInArray = false;
                var curentEl = junctions[i];
                for (var j = 0; j < i; j++)
                {
                    if (curentEl.Location != junctions[j].Location)
                    {
                        continue;
                    }

                    isInArray = true;
                    break;
                }

                if (!isInArray)
                {
                    yield return curentEl;
                }
            }
        }

        /// <summary>
        /// Drops a junction only when it sits where the nearest earlier junction sits, so A, A, B,
        /// A gives A, B, A.
        /// </summary>
        public static IEnumerable<Junction> GetJunctionsWithoutConsecutiveDuplicates(this Connection connection, bool ignoreAutoJunctions)
        {
            var junctions = connection.GetJunctions();
            for (var i = 0; i < junctions.Count; i++)
            {
                var isInArray = false;
                var curentEl = junctions[i];

                // With ignoreAutoJunctions set, auto junctions are neither returned nor used as
                // the predecessor, so A, auto, A yields only A.
                if (ignoreAutoJunctions && curentEl is AutoJunction)
                {
                    continue;
                }

                for (var j = i - 1; j >= 0; j--)
                {
                    if (ignoreAutoJunctions && junctions[j] is AutoJunction)
                    {
                        continue;
                    }

                    if (curentEl.Location != junctions[j].Location)
                    {
                        break;
                    }

                    isInArray = true;
                    break;
                }

                if (!isInArray)
                {
                    yield return curentEl;
                }
            }
        }

        /// <summary>
        /// Returns the zero-based position of the first segment containing the point within delta,
        /// or -1 when none does; overlapping segments resolve to the earliest.
        /// </summary>
        public static int FindSegmentIdx(this Connection connection, Point location, int delta = 1)
        {
            int idx = 0;
            foreach (var segment in connection.GetSegments(false))
            {
                if (segment.Contains(location, delta))
                {
                    return idx;
                }

                idx++;
            }

            return -1;
        }

        public static string GetVerticesInfo(this ISchDataWire wire)
        {
            var verticesInfo = wire.GetVertices();
            var info = $" {string.Join(",", verticesInfo.GetPoints())} ";
            // Only runtime wires add the comparison between the vertices actually enumerated and
            // the wire's cached vertex count.
            if (wire.GetOwner() is Rt_Schematic.ISch_Wire rtWire)
            {
                info += $"({verticesInfo.Count()} [real count] vs {rtWire.GetState_VerticesCount()} [cached count]) ";
            }

            return info;
        }
    }
}
