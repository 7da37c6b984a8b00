// Stand-in for the host's interop enum RT_PCB.TRectCorner.
namespace RT_PCB
{
    public enum TRectCorner
    {
        eCornerLowerLeft,
        eCornerLowerRight,
        eCornerUpperLeft,
        eCornerUpperRight,
        eLowerLeft,
        eLowerRight,
        eUpperLeft,
        eUpperRight
    }
}
