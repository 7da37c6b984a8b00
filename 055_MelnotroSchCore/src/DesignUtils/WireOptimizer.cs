using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.Core.DesignUtils
{
    /// <summary>
    /// A thin wrapper: optimizing is handed to the connection, and path reading adds de-duplication
    /// on top.
    /// </summary>
    public class WireOptimizer
    {
        private readonly Connection connection;

        public WireOptimizer(Connection connection)
        {
            this.connection = connection;
        }

        /// <returns>True if optimization really performed. False in other case.</returns>
        public bool Optimize()
        {
            return connection.Optimize();
        }

        /// <returns>Path as collection of junctions locations, from first element to the last. </returns>
        public IEnumerable<Point> GetSimplePath()
        {
            var path = connection.GetPath();

            // An empty path yields nothing. Without this check, path[0] would throw.
            if (path.Count == 0)
                yield break;

            yield return path[0].Location;

            for (int index = 1; index < path.Count; index++)
            {
                if (path[index].Location == path[index - 1].Location)
                    continue;

                yield return path[index].Location;
            }
        }
    }
}
