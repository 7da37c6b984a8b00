// Stand-in for the host's interop interface Rt_EDMS.IEDM_RecordResultList: a vault query's record list, which its result carries.
namespace Rt_EDMS
{
    public interface IEDM_RecordResultList
    {
    }
}
