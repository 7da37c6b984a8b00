// Stand-in for the host's interop interface Rt_LayerStackManager.Interfaces.ILsmSdkLayerStacks.
namespace Rt_LayerStackManager.Interfaces
{
    public interface ILsmSdkLayerStacks
    {
        int GetCount();
        ILsmSdkLayerStack GetItem(int index);
    }
}
