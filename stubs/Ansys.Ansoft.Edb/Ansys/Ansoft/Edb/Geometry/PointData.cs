// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Geometry.PointData: a point of two values.
using Ansys.Ansoft.Edb.Utility;

namespace Ansys.Ansoft.Edb.Geometry
{
    public class PointData
    {
        public PointData(Value x, Value y)
        {
            X = x;
            Y = y;
        }

        public Value X { get; }
        public Value Y { get; }

        public override bool Equals(object obj) => obj is PointData p && p.X.ToString() == X.ToString() && p.Y.ToString() == Y.ToString();
        public override int GetHashCode() => X.ToString().GetHashCode() ^ 7 * Y.ToString().GetHashCode();
        public override string ToString() => X + " " + Y;
    }
}
