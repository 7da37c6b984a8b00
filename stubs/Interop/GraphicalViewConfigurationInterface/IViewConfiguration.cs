// Stand-in for the host's interop interface GraphicalViewConfigurationInterface.IViewConfiguration.
namespace GraphicalViewConfigurationInterface
{
    public interface IViewConfiguration
    {
        void SetState_WorkspaceBeginColor(uint color);
        void SetState_WorkspaceEndColor(uint color);
    }
}
