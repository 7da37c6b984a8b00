// Stand-in for the host's interop interface RT_PCB.IPCB_RectangleTool.
namespace RT_PCB
{
    public interface IPCB_RectangleTool : IPCB_Primitive
    {
        int GetState_ChamferFilletSize();
        RT_PCB.TPlaceRectangleCornerMode GetState_CornerMode();
        int GetState_Height();
        bool GetState_HoldAspectRatio();
        int GetState_LineWidth();
        double GetState_Rotation();
        int GetState_Width();
        int GetState_XCenter();
        int GetState_YCenter();
        void SetState_ChamferFilletSize(int value);
        void SetState_CornerMode(RT_PCB.TPlaceRectangleCornerMode value);
        void SetState_Height(int value);
        void SetState_HoldAspectRatio(bool value);
        void SetState_LineWidth(int value);
        void SetState_Rotation(double value);
        void SetState_Width(int value);
        void SetState_XCenter(int value);
        void SetState_YCenter(int value);
        void Invalidate();
    }
}
