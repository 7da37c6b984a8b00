// Stand-in for the host's interop interface RT_PCB.IPCB_LibComponent.
namespace RT_PCB
{
    public interface IPCB_LibComponent : IPCB_Group
    {
        string GetState_Pattern();
        IPCB_Pad[] GetPads();
        void SetState_Pattern(string value);
    }
}
