// Stand-in for the host's interop interface Rt_LayerStackManager.Interfaces.ILayerStackProvider.
namespace Rt_LayerStackManager.Interfaces
{
    public interface ILayerStackProvider
    {
        int GetLayerStacksCount();
        ILayerStackInfo GetDefaultStack();
        ILayerStackInfo GetLayerStackInfo(int index);
    }
}
