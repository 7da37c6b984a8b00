// Stand-in for the host's interop interface RT_PCB.IPCB_Text.
namespace RT_PCB
{
    public interface IPCB_Text : IPCB_Primitive
    {
        string GetState_Text();
        int GetState_XLocation();
        int GetState_YLocation();
    }
}
