// Stand-in for the host's interop interface GraphicalInterface.IPCBGraphicalViewInterface.
namespace GraphicalInterface
{
    public interface IPCBGraphicalViewInterface
    {
        TPCBViewMode GetState_ViewMode();
        GraphicalViewConfigurationInterface.IViewConfiguration SwitchBetween2D3D();
        GraphicalViewConfigurationInterface.IViewConfiguration GetState_ViewConfiguration();
        void SetState_ViewConfiguration(GraphicalViewConfigurationInterface.IViewConfiguration configuration);
        void ZoomRedraw(bool a, bool b);
    }
}
