// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.ProjectUserPermission.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class ProjectUserPermission
    {
        public string UserId { get; set; }
        public string UserName { get; set; }
        public bool HasPermission { get; set; }
    }
}
