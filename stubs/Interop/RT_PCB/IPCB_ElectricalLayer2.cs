// Stand-in for the host's interop interface RT_PCB.IPCB_ElectricalLayer2.
namespace RT_PCB
{
    public interface IPCB_ElectricalLayer2 : IPCB_LayerObject
    {
        int GetState_CopperThickness();
        TCopperOrientation GetState_CopperOrientation();
    }
}
