// Stand-in for the host's interop helper PCB.IPCB_ElectricalLayer2Helper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_ElectricalLayer2Helper
    {
        public static TCopperOrientation GetState_CopperOrientation(IPCB_ElectricalLayer2 layer) => layer.GetState_CopperOrientation();
    }
}
