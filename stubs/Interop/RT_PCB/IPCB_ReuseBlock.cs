// Stand-in for the host's interop interface RT_PCB.IPCB_ReuseBlock.
namespace RT_PCB
{
    public interface IPCB_ReuseBlock : IPCB_SmartUnionObject
    {
    }
}
