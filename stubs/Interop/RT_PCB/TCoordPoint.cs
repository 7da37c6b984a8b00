// Stand-in for the host's interop struct RT_PCB.TCoordPoint.
namespace RT_PCB
{
    public struct TCoordPoint
    {
        public int x;
        public int y;
    }
}
