// Stand-in for the host's interop interface Rt_LayerStackManager.Interfaces.ILsmSdkLayer.
namespace Rt_LayerStackManager.Interfaces
{
    public interface ILsmSdkLayer
    {
        string GetState_TypeId();
        ILsmSdkProperties GetState_Properties();
        ILsmSdkLayerStack GetState_ParentStack();
        string GetState_Name();
        string GetState_Id();
    }
}
