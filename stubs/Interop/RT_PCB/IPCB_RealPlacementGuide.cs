// Stand-in for the host's interop interface RT_PCB.IPCB_RealPlacementGuide.
namespace RT_PCB
{
    public interface IPCB_RealPlacementGuide : IPCB_PlacementGuide
    {
        uint GetProperty_Color();
        void SetProperty_Color(uint value);
        bool GetProperty_Enabled();
        void SetProperty_Enabled(bool value);
    }
}
