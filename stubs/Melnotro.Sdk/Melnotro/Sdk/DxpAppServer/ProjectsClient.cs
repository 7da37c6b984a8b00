// Stand-in for the host SDK's projects service client Melnotro.Sdk.DxpAppServer.ProjectsClient: the service here holds no project, so it answers empty.
using System;

namespace Melnotro.Sdk.DxpAppServer
{
    public class ProjectsClient
    {
        public ProjectsClient(string url)
        {
            Url = url;
        }

        public string Url { get; }

        public string SessionID { get; set; }

        public virtual ProjectFile GetWIPPreviewFile(string projectGuid, string fileName) => new ProjectFile { Data = new byte[0] };

        public virtual Project GetProjectByGuid(string projectGuid) => new Project { LastModifiedAt = DateTime.MinValue };

        public virtual ProjectsProxy.ProjectExt[] GetProjectsExtByGuids(ProjectsProxy.ArrayOfString projectGuids) => new ProjectsProxy.ProjectExt[0];

        public virtual ProjectsProxy.ProjectExt[] FindProjects(ProjectsProxy.ProjectsSearchParams searchParams, out int totalCount)
        {
            totalCount = 0;
            return new ProjectsProxy.ProjectExt[0];
        }

        public virtual Projects.Project[] GetProjects() => new Projects.Project[0];

        public virtual System.Threading.Tasks.Task<ProjectShareData> GetAclAsync(string projectGuid)
            => System.Threading.Tasks.Task.FromResult(new ProjectShareData());

        public virtual System.Threading.Tasks.Task<ProjectsProxy.ProjectUsersPermissions> CheckProjectUsersPermissionAsync(string sessionId, string globalSessionId,
            string projectGuid, uint operationId, string[] userIds, string[] userNames)
            => System.Threading.Tasks.Task.FromResult(new ProjectsProxy.ProjectUsersPermissions());
    }
}
