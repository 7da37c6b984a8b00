// Stand-in for the host's interop interface RT_PCB.IPCB_AbstractIterator.
namespace RT_PCB
{
    public interface IPCB_AbstractIterator
    {
        void SetState_FilterAll();
        void AddFilter_ObjectSet(TObjectSet objectSet);
        void AddFilter_AllLayers();
        IPCB_Primitive FirstPCBObject();
        IPCB_Primitive NextPCBObject();
    }
}
