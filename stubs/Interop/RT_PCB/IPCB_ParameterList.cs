// Stand-in for the host's interop interface RT_PCB.IPCB_ParameterList.
namespace RT_PCB
{
    public interface IPCB_ParameterList
    {
        int GetCount();
        IPCB_Parameter GetByIndex(int index);
        void Add(IPCB_Parameter parameter);
        void RemoveByIndex(int index);
    }
}
