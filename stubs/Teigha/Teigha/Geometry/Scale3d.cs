// Stand-in for the Teigha library's Teigha.Geometry.Scale3d: scale factors along the axes.
namespace Teigha.Geometry
{
    public struct Scale3d
    {
        public Scale3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }
}
