// Stand-in for the host's interop interface RT_PCB.IPCB_Viewport: a board view placed on a board,
// showing another board (or this one) within a rectangle.
namespace RT_PCB
{
    public interface IPCB_Viewport : IPCB_Primitive
    {
        IPCB_Board GetState_ChildBoard();
        IPCB_LayerSet GetState_VisibleLayers();
        string GetState_DocumentPath();
        void SetState_DocumentPath(string value);
        bool GetState_Mirror();
        void SetState_Mirror(bool value);
        double GetState_Rotation();
        void SetState_Rotation(double value);
        double GetState_Scale();
        void SetState_Scale(double value);
        uint GetState_TitleFontColor();
        void SetState_TitleFontColor(uint value);
        string GetState_TitleFontName();
        void SetState_TitleFontName(string value);
        int GetState_TitleFontSize();
        void SetState_TitleFontSize(int value);
        Basic.TCoordRect GetState_ViewportRect();
        void SetState_ViewportRect(Basic.TCoordRect value);
        string GetState_ViewportTitle();
        void SetState_ViewportTitle(string value);
        int GetState_XLocation();
        void SetState_XLocation(int value);
        int GetState_YLocation();
        void SetState_YLocation(int value);
        int GetState_X1Location();
        int GetState_X2Location();
        void MoveByXY(int dx, int dy);
        void DefineViewportRectGraphically();
    }
}
