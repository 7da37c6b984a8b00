// Stand-in for the host's interop interface GraphicalInterface.IGraphicalView.
namespace GraphicalInterface
{
    public interface IGraphicalView
    {
        bool Is3D();
        void ZoomBoard();
        void GetState_WindowSize(out int width, out int height);
        void RenderToDC(System.IntPtr hdc, int width, int height, rt_basic.TRect sourceRect, rt_basic.TRect destinationRect);
        void RenderToDC(object hdc, int width, int height, DXP.Rect sourceRect, DXP.Rect destinationRect);
    }
}
