// Stand-in for the host's interop interface PCBInterfaces.IPCB_Primitive3.
namespace PCBInterfaces
{
    public interface IPCB_Primitive3 : RT_PCB.IPCB_Primitive
    {
        uint GetLocalUniqueID();
    }
}
