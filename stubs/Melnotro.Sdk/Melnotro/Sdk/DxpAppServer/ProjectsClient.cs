// Stand-in for the host SDK's projects service client Melnotro.Sdk.DxpAppServer.ProjectsClient: the workspace's projects are the records the service
// address (a folder or a server) holds in "projects.xml" (an XML array of Project); the other calls answer empty.
using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;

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

        public virtual Projects.Project[] GetProjects()
        {
            if (string.IsNullOrEmpty(Url))
                return new Projects.Project[0];
            try
            {
                using (var response = CreateRequest("projects.xml").GetResponse())
                using (var stream = response.GetResponseStream())
                    return (Projects.Project[])new XmlSerializer(typeof(Projects.Project[])).Deserialize(stream);
            }
            catch (Exception e) when (e is WebException || e is IOException || e is UriFormatException)
            {
                // A service that holds no project list holds no project.
                return new Projects.Project[0];
            }
        }

        /// <summary>A request for the file at path under the service address, in the client's session.</summary>
        protected WebRequest CreateRequest(string path)
        {
            var request = WebRequest.Create(new Uri(new Uri(Url.TrimEnd('/') + "/"), path));
            if (SessionID != null)
                request.Headers["SessionID"] = SessionID;
            return request;
        }

        public virtual System.Threading.Tasks.Task<ProjectShareData> GetAclAsync(string projectGuid)
            => System.Threading.Tasks.Task.FromResult(new ProjectShareData());

        public virtual System.Threading.Tasks.Task<ProjectsProxy.ProjectUsersPermissions> CheckProjectUsersPermissionAsync(string sessionId, string globalSessionId,
            string projectGuid, uint operationId, string[] userIds, string[] userNames)
            => System.Threading.Tasks.Task.FromResult(new ProjectsProxy.ProjectUsersPermissions());
    }
}
