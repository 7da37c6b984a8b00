// Stand-in for the host's interop struct RT_PCB.TCoordPointPair.
namespace RT_PCB
{
    public struct TCoordPointPair
    {
        public TCoordPoint FirstPoint;
        public TCoordPoint SecondPoint;
    }
}
