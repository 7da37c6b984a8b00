// Stand-in for the host's interop interface Rt_EDMS.IEDMS_InUseUserStateList.
namespace Rt_EDMS
{
    public interface IEDMS_InUseUserStateList
    {
        System.Collections.Generic.IEnumerable<IEDMS_InUseUserState> GetEnumerable();
    }
}
