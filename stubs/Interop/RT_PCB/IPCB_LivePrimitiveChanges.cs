// Stand-in for the host's interop interface RT_PCB.IPCB_LivePrimitiveChanges.
namespace RT_PCB
{
    public interface IPCB_LivePrimitiveChanges
    {
        void UpdateDynamicDrawPrimitive(IPCB_Primitive primitive, bool redraw);
    }
}
