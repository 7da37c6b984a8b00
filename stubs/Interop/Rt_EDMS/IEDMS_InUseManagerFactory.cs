// Stand-in for the host's interop interface Rt_EDMS.IEDMS_InUseManagerFactory.
namespace Rt_EDMS
{
    public interface IEDMS_InUseManagerFactory
    {
        IEDMS_InUseManager CreateInUseManager(string argInUseServiceUrl, string argSessionId);
    }
}
