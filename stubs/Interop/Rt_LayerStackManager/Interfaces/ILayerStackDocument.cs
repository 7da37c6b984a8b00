// Stand-in for the host's interop interface Rt_LayerStackManager.Interfaces.ILayerStackDocument.
namespace Rt_LayerStackManager.Interfaces
{
    public interface ILayerStackDocument
    {
        void LoadFromPcb(string pcbPath);
        ILsmSdkStackup GetState_Stackup();
    }
}
