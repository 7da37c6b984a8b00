// Stand-in for the host's interop interface RT_PCB.IPCB_LibComponent.
namespace RT_PCB
{
    public interface IPCB_LibComponent
    {
        string GetState_Pattern();
        IPCB_Pad[] GetPads();
    }
}
