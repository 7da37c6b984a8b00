// Stand-in for the host's interop interface RT_PCB.IPCB_PlacementGridIterator.
namespace RT_PCB
{
    public interface IPCB_PlacementGridIterator
    {
        IPCB_PlacementGrid First();
        IPCB_PlacementGrid Next();
        void SetFilter_IncludeStaticGuides(bool value);
        void SetFilter_IncludeDynamicGuides(bool value);
    }
}
