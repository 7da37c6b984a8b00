// Stand-in for the host's interop interface RT_PCB.IPCB_SketchesGridManager.
namespace RT_PCB
{
    public interface IPCB_SketchesGridManager
    {
        bool GetState_EnableGrid();
        void SetState_EnableGrid(bool value);
        int GetState_HorizontalOffset();
        void SetState_HorizontalOffset(object value);
        int GetState_HorizontalSize();
        void SetState_HorizontalSize(object value);
        int GetState_VerticalOffset();
        void SetState_VerticalOffset(int value);
        int GetState_VerticalSize();
        void SetState_VerticalSize(object value);
        double GetState_Rotation();
        void SetState_Rotation(object value);
        TPlaneKind GetState_PlaneKind();
        void SetState_PlaneKind(TPlaneKind value);
    }
}
