// Stand-in for the host's interop interface RT_PCB.IPCB_DifferentialPair.
namespace RT_PCB
{
    public interface IPCB_DifferentialPair : IPCB_Primitive
    {
        IPCB_Net GetState_PositiveNet();
        IPCB_Net GetState_NegativeNet();
        string GetState_Name();
    }
}
