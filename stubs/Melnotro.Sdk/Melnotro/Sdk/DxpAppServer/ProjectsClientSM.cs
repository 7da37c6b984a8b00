// Stand-in for the host SDK's projects service client Melnotro.Sdk.DxpAppServer.ProjectsClientSM: it downloads a project's
// zipped files from the service address (a project's access entries are held as they are added and deleted; a new project's name is refused when
// it is empty or a project of the workspace (ProjectsClient.GetProjects) has it as its HRID, and the first free "<name>_<n>" is suggested; the other
// calls answer empty), which here is a folder (file://) or a server holding "<project GUID>/<revision>.zip" and "releases/<release revision GUID>.zip";
// an empty session is refused with "Access denied!".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;

namespace Melnotro.Sdk.DxpAppServer
{
    public class ProjectsClientSM : ProjectsClient
    {
        private static readonly ConcurrentDictionary<string, List<Projects.ACLObject>> acls = new ConcurrentDictionary<string, List<Projects.ACLObject>>(StringComparer.OrdinalIgnoreCase);

        public ProjectsClientSM(string serviceUrl) : base(serviceUrl)
        {
        }

        public Task<Stream> DownloadWorkingFilesForRevisionAsync(string projectGuid, string vcsRevision) => DownloadAsync($"{projectGuid}/{vcsRevision}.zip");

        public Task<Stream> DownloadProjectReleaseAsync(string revisionGuid) => DownloadAsync($"releases/{revisionGuid}.zip");

        public ProjectsProxy.PJS_PROJECTPARAMETER[] GetProjectParameters(string projectGuid) => new ProjectsProxy.PJS_PROJECTPARAMETER[0];

        public Task<ProjectShareData> GetAclAsync(string projectGuid, bool includeOrganization)
        {
            var acl = acls.GetOrAdd(projectGuid, _ => new List<Projects.ACLObject>());
            lock (acl)
                return Task.FromResult(new ProjectShareData { Acl = acl.ToList() });
        }

        public Task<ProjectsProxy.AddProjectValidationResponse> AddProjectValidationAsync(ProjectsProxy.ProjectValidationParameter[] parameters)
        {
            var name = parameters.FirstOrDefault(parameter => parameter.Name == Common.Constants.ProjectsConstants.Hrid);
            var taken = new HashSet<string>(GetProjects().Select(project => project.HRID).Where(hrid => hrid != null), StringComparer.OrdinalIgnoreCase);
            var valid = !string.IsNullOrWhiteSpace(name?.Value) && !taken.Contains(name.Value);
            if (!valid && !string.IsNullOrWhiteSpace(name?.Value))
                name.SuggestedValue = Enumerable.Range(1, taken.Count + 1).Select(n => $"{name.Value}_{n}").First(suggestion => !taken.Contains(suggestion));
            return Task.FromResult(new ProjectsProxy.AddProjectValidationResponse { Body = { AddProjectValidationResult = valid, outParameters = parameters } });
        }

        public Task AddSharingAsync(Projects.ACLObject acl)
        {
            DeleteSharingAsync(acl);
            var entries = acls.GetOrAdd(acl.ObjectGUID, _ => new List<Projects.ACLObject>());
            lock (entries)
                entries.Add(acl);
            return Task.CompletedTask;
        }

        public Task DeleteSharingAsync(Projects.ACLObject acl)
        {
            var entries = acls.GetOrAdd(acl.ObjectGUID, _ => new List<Projects.ACLObject>());
            lock (entries)
                entries.RemoveAll(entry => string.Equals(entry.TrusteeGUID, acl.TrusteeGUID, StringComparison.OrdinalIgnoreCase));
            return Task.CompletedTask;
        }

        public Task PublishProjectWithInviteExAsync(string globalSessionId, string projectGuid, ProjectsProxy.UserShare[] shares, string note) => Task.CompletedTask;

        public Task WIPGrantAccessWithInviteAsync(string globalSessionId, string projectGuid, ProjectsProxy.UserShare[] shares, string note) => Task.CompletedTask;

        public Task WIPRevokeAccessAsync(string globalSessionId, string projectGuid, string[] userGuids) => Task.CompletedTask;

        public Task WIPRevokeAccessExAsync(string globalSessionId, string projectGuid, ProjectsProxy.RevokedShare[] shares) => Task.CompletedTask;

        public Task UpdateSharingControl(string globalSessionId, string projectGuid, int sharingControl) => Task.CompletedTask;

        public Task<ProjectsProxy.SharingPermission> GetSharingPermissionAsync(string projectGuid) => Task.FromResult(new ProjectsProxy.SharingPermission());

        public Task<ProjectsProxy.ProjectExt> GetProjectExtByGuidAsync(string projectGuid) => Task.FromResult(new ProjectsProxy.ProjectExt { GUID = projectGuid });

        public Task<Projects.Project> GetProjectByGuidAsync(string projectGuid) => Task.FromResult(new Projects.Project { GUID = projectGuid });

        public Task<ProjectsProxy.FindProjectsInNonSharedFoldersResponse> FindProjectsInNonSharedFoldersAsync()
            => Task.FromResult(new ProjectsProxy.FindProjectsInNonSharedFoldersResponse());

        public ProjectsProxy.DefaultAclHolder GetDefaultAcl() => new ProjectsProxy.DefaultAclHolder();

        private async Task<Stream> DownloadAsync(string path)
        {
            if (string.IsNullOrEmpty(SessionID))
                throw new InvalidOperationException("Access denied!");
            using (var response = await CreateRequest(path).GetResponseAsync().ConfigureAwait(false))
            using (var stream = response.GetResponseStream())
            {
                var data = new MemoryStream();
                await stream.CopyToAsync(data).ConfigureAwait(false);
                data.Position = 0;
                return data;
            }
        }
    }
}
