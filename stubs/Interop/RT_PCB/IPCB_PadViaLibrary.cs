// Stand-in for the host's interop interface RT_PCB.IPCB_PadViaLibrary.
namespace RT_PCB
{
    public interface IPCB_PadViaLibrary
    {
        int GetState_Count();
        IPCB_PadViaTemplate GetState_Template(int index);
    }
}
