// Stand-in for the host's interop interface Rt_EDMS.IEDM_Result.
namespace Rt_EDMS
{
    public interface IEDM_Result : IEDM_RecordResultList
    {
        bool GetSuccess();
        string GetMessage();
    }
}
