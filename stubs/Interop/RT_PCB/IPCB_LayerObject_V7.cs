// Stand-in for the host's interop interface RT_PCB.IPCB_LayerObject_V7.
namespace RT_PCB
{
    public interface IPCB_LayerObject_V7 : IPCB_LayerObject
    {
        Basic.TV7_Layer V7_LayerID();
        string GetState_LayerOriginalDispalayName();
    }
}
