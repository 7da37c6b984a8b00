// Stand-in for the host's interop interface Rt_LayerStackManager.Interfaces.ILsmSdkLayerStack.
namespace Rt_LayerStackManager.Interfaces
{
    public interface ILsmSdkLayerStack
    {
        string GetState_Name();
        ILsmSdkLayers GetState_Layers();
    }
}
