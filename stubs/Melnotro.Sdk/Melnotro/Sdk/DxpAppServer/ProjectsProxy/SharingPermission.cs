// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.SharingPermission: what the user may do with a project's sharing.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class SharingPermission
    {
    }
}
