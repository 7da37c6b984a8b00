// Stand-in for the host's interop interface RT_PCB.IPCB_SpecialStrings.
namespace RT_PCB
{
    public interface IPCB_SpecialStrings
    {
        int GetCount();
        string Get(int index);
    }
}
