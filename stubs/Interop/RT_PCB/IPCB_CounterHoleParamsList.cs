// Stand-in for the host's interop interface RT_PCB.IPCB_CounterHoleParamsList.
namespace RT_PCB
{
    public interface IPCB_CounterHoleParamsList
    {
        int GetCount();
        IPCB_CounterHoleParams GetParams(int index);
        IPCB_CounterHoleParams AddNew();
        void Delete(int index);
    }
}
