// Stand-in for the host's interop helper PCB.IPCB_ComponentHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_ComponentHelper
    {
        public static IPCB_Text GetState_Name(IPCB_Component component) => component.GetState_Name();
        public static IPCB_Text GetState_Comment(IPCB_Component component) => component.GetState_Comment();
    }
}
