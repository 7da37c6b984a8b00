// Stand-in for the host's interop struct Basic.TPoint: a point in document coordinates.
namespace Basic
{
    public struct TPoint
    {
        public int X;
        public int Y;
    }
}
