// Stand-in for the host's interop interface RT_PCB.IPCB_Group.
namespace RT_PCB
{
    public interface IPCB_Group : IPCB_Primitive
    {
        IPCB_GroupIterator GroupIterator_Create();
        void GroupIterator_Destroy(ref IPCB_GroupIterator iterator);
        void AddPCBObject(IPCB_Primitive primitive);
        void RemovePCBObject(IPCB_Primitive primitive);
    }
}
