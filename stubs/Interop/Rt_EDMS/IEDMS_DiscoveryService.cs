// Stand-in for the host's interop interface Rt_EDMS.IEDMS_DiscoveryService: the URLs of the workspace's services.
namespace Rt_EDMS
{
    public interface IEDMS_DiscoveryService
    {
        string LibraryHealthServiceUrl();
        string GetServiceURL(string serviceName);
        string ProjectsServiceUrl();
        string IDServiceUrl();
    }
}
