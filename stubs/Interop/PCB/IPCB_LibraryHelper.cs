// Stand-in for the host's interop helper PCB.IPCB_LibraryHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    /// <summary>
    /// Null library yields null; RemoveComponent always sets the caller's component null.
    /// </summary>
    public static class IPCB_LibraryHelper
    {
        public static IPCB_Board GetState_Board(IPCB_Library library) => library?.GetState_Board();
        public static IPCB_LibComponent GetState_CurrentComponent(IPCB_Library library) => library?.GetState_CurrentComponent();
        public static IPCB_LibComponent CreateNewComponent(IPCB_Library library) => library?.CreateNewComponent();

        public static void RemoveComponent(IPCB_Library library, ref IPCB_LibComponent component)
        {
            library?.RemoveComponent(component);
            component = null;
        }
    }
}
