// Stand-in for the host's interop interface RT_PCB.IPCB_PlacementGrid.
namespace RT_PCB
{
    public interface IPCB_PlacementGrid : IPCB_PlacementGuide
    {
        string GetProperty_NameW();
        TCoordPoint GetProperty_Origin();
        bool GetProperty_IsDefault();
        bool GetProperty_ComponentGrid();
        uint GetProperty_Color();
        void SetProperty_Color(uint value);
        void SetProperty_ColorLarge(uint value);
        bool GetProperty_Enabled();
        void SetProperty_Enabled(bool value);
        uint GetProperty_Priority();
        void SetProperty_Priority(uint value);
        bool GetProperty_ShowOrigin();
        void SetProperty_ShowOrigin(bool value);
        void SetProperty_ComponentGrid(bool value);
        void SetProperty_NameW(string value);
    }
}
