// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.ProjectUsersPermissions: which users may do an operation on a project.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class ProjectUsersPermissions
    {
        public bool CurrentUserCanShare { get; set; }
        public ProjectUserPermission[] UsersHavePermissions { get; set; } = new ProjectUserPermission[0];
    }
}
