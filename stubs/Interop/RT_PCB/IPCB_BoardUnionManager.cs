// Stand-in for the host's interop interface RT_PCB.IPCB_BoardUnionManager.
namespace RT_PCB
{
    public interface IPCB_BoardUnionManager
    {
        IPCB_SmartUnionObject GetSmartUnionByIndex(int index);
        IPCB_SmartUnionObject GetState_UnionsByUnionIndex(int unionIndex);
    }
}
