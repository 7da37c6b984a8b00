// Stand-in for the host's interop interface SCHInterfaces.ISCH_GraphicalViewInterface.
namespace SCHInterfaces
{
    public interface ISCH_GraphicalViewInterface
    {
        void PresentToDC(System.IntPtr dc, rt_basic.TRect rect, int x1, int y1, int x2, int y2);
        Rt_Schematic.TMyRect GetState_VirtualRect();
        string GetState_PhysicalSheetName();
        void SetFocus();
    }
}
