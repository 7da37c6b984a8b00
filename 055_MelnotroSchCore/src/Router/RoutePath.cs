using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Router
{
    /// <summary>
    /// A found route: its corner points from source to destination and its cost. An empty path has
    /// no points.
    /// </summary>
    public class RoutePath
    {
        public List<Point> Points { get; }

        public int Score { get; }

        public RoutePath() : this(new List<Point>(), 0)
        {
        }

        public RoutePath(List<Point> points, int score)
        {
            Points = points;
            Score = score;
        }
    }
}
