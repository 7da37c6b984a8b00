// Stand-in for the host's interop interface Rt_LayerStackManager.Interfaces.IDrillPairInfo.
namespace Rt_LayerStackManager.Interfaces
{
    public interface IDrillPairInfo
    {
        Basic.TV7_Layer GetState_StartLayerId();
        Basic.TV7_Layer GetState_StopLayerId();
        bool GetState_IsMicroVia();
        bool GetState_IsBackDrill();
    }
}
