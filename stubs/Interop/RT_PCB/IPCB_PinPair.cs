// Stand-in for the host's interop interface RT_PCB.IPCB_PinPair.
namespace RT_PCB
{
    public interface IPCB_PinPair
    {
        bool GetState_IsBroken();
        IPCB_Primitive CastToPrimitive();
        string GetState_Name();
    }
}
