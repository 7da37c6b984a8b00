// Stand-in for the Teigha library's Teigha.Geometry.Vector3d: a direction in space.
namespace Teigha.Geometry
{
    public struct Vector3d
    {
        public Vector3d(double x, double y, double z)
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
