// Stand-in for the host's interop interface RT_PCB.IPCB_PrimitiveCounter.
namespace RT_PCB
{
    public interface IPCB_PrimitiveCounter
    {
        int GetObjectCount(TObjectId objectId);
        int GetHoleCount(TExtendedHoleType holeType);
        int GetStringCount();
    }
}
