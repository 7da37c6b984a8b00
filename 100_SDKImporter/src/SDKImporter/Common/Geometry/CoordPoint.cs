/*
 * Immutable pair of double coordinates, fixed by the constructor.
 */
namespace SDKImporter.Common.Geometry
{
    public class CoordPoint
    {
        public CoordPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }
}
