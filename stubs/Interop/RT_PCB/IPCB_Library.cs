// Stand-in for the host's interop interface RT_PCB.IPCB_Library: an open footprint library document.
namespace RT_PCB
{
    public interface IPCB_Library
    {
        IPCB_Board GetState_Board();
        IPCB_LibComponent GetState_CurrentComponent();
        void RemoveComponent(IPCB_LibComponent component);
        IPCB_LibComponent CreateNewComponent();
        string GetUniqueCompName(string name);
        void RefreshView();
        int ComponentCount();
        IPCB_LibComponent GetComponent(int index);
    }
}
