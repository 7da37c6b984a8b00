// Stand-in for the host's interop interface RT_PCB.IPCB_RealPlacementGuideIterator.
namespace RT_PCB
{
    public interface IPCB_RealPlacementGuideIterator
    {
        IPCB_RealPlacementGuide First();
        IPCB_RealPlacementGuide Next();
        void SetFilter_IncludeGrids(bool value);
        void SetFilter_IncludeDynamicGuides(bool value);
    }
}
