using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Router
{
    /// <summary>
    /// Crossing fee of each grid point, plus a count of the connections passing through it. Add
    /// and Remove are exact opposites, so an object can be taken out the way it was put in.
    /// </summary>
    public class ObstacleCollection
    {
        public Dictionary<Point, int> Obstacles { get; } = new Dictionary<Point, int>();

        private readonly Dictionary<Point, int> connections = new Dictionary<Point, int>();

        public void Add(int x, int y, int fee) => Change(Obstacles, new Point(x, y), fee);

        public void Remove(int x, int y, int fee) => Change(Obstacles, new Point(x, y), -fee);

        public void AddConnection(int x, int y, int fee)
        {
            Add(x, y, fee);
            Change(connections, new Point(x, y), 1);
        }

        public void RemoveConnection(int x, int y, int fee)
        {
            Remove(x, y, fee);
            Change(connections, new Point(x, y), -1);
        }

        public int Get(int x, int y) => Obstacles.TryGetValue(new Point(x, y), out var fee) ? fee : 0;

        /// <summary>
        /// Number of connections through the point; 0 when none.
        /// </summary>
        public int GetConnection(int x, int y) => connections.TryGetValue(new Point(x, y), out var count) ? count : 0;

        /// <summary>
        /// Frees the point entirely, e.g. the pins a route starts and ends on.
        /// </summary>
        public void Reset(int x, int y)
        {
            Obstacles.Remove(new Point(x, y));
            connections.Remove(new Point(x, y));
        }

        private static void Change(Dictionary<Point, int> map, Point point, int delta)
        {
            map.TryGetValue(point, out var value);
            value += delta;
            if (value == 0)
            {
                map.Remove(point);
            }
            else
            {
                map[point] = value;
            }
        }
    }
}
