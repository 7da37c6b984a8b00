// Stand-in for the host's interop interface RT_PCB.IPCB_ViaStructureSupport.
namespace RT_PCB
{
    public interface IPCB_ViaStructureSupport
    {
        TViaStructureType GetState_ViaStructureType();
        void SetState_ViaStructureType(TViaStructureType viaStructureType);
        IPCB_ViaStructure GetState_ViaStructure();
        void SetState_ViaStructure(IPCB_ViaStructure viaStructure);
        IPCB_ViaStructure GetViaStructureReplica();
    }
}
