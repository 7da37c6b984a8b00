// Stand-in for the host's interop interface RT_PCB.IPCB_CounterHoleFactory.
namespace RT_PCB
{
    public interface IPCB_CounterHoleFactory
    {
        IPCB_CounterHoleParamsList CreateCounterHoleParamsList();
    }
}
