// Stand-in for the host's interop interface Rt_LayerStackManager.Interfaces.ILsmSdkLayers.
namespace Rt_LayerStackManager.Interfaces
{
    public interface ILsmSdkLayers
    {
        int GetCount();
        ILsmSdkLayer GetItem(int index);
    }
}
