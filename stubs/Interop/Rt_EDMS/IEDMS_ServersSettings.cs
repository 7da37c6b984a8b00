// Stand-in for the host's interop interface Rt_EDMS.IEDMS_ServersSettings: the servers the client knows.
namespace Rt_EDMS
{
    public interface IEDMS_ServersSettings
    {
        IEDMS_ServerSettings GetServerById(string serverId);
    }
}
