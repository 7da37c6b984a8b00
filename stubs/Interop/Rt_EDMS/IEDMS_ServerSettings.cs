// Stand-in for the host's interop interface Rt_EDMS.IEDMS_ServerSettings: one server's address.
namespace Rt_EDMS
{
    public interface IEDMS_ServerSettings
    {
        string GetHostName();
    }
}
