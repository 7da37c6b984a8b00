// Stand-in for the host's interop struct RT_PolyShapeUtils_Interfaces.TPoint2D.
namespace RT_PolyShapeUtils_Interfaces
{
    public struct TPoint2D
    {
        public double X;
        public double Y;
    }
}
