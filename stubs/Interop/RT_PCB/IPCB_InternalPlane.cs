// Stand-in for the host's interop interface RT_PCB.IPCB_InternalPlane.
namespace RT_PCB
{
    public interface IPCB_InternalPlane : IPCB_LayerObject
    {
        int GetState_CopperThickness();
    }
}
