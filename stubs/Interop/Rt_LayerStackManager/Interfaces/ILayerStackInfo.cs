// Stand-in for the host's interop interface Rt_LayerStackManager.Interfaces.ILayerStackInfo.
namespace Rt_LayerStackManager.Interfaces
{
    public interface ILayerStackInfo
    {
        int GetDrillPairCount();
        IDrillPairInfo GetDrillPairInfo(int index);
    }
}
