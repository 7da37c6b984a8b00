// Stand-in for the host's interop struct RT_PCB.TCoordPoint3D: a point in board coordinates with height.
namespace RT_PCB
{
    public struct TCoordPoint3D
    {
        public int x;
        public int y;
        public int z;
    }
}
