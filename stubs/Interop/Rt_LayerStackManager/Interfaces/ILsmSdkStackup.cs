// Stand-in for the host's interop interface Rt_LayerStackManager.Interfaces.ILsmSdkStackup.
namespace Rt_LayerStackManager.Interfaces
{
    public interface ILsmSdkStackup
    {
        ILsmSdkLayerStacks GetState_Stacks();
    }
}
