// Stand-in for the host's interop interface RT_PCB.IPCB_CoordPointPairList.
namespace RT_PCB
{
    public interface IPCB_CoordPointPairList
    {
        int GetCount();
        TCoordPointPair GetCoordPointPair(int index);
    }
}
