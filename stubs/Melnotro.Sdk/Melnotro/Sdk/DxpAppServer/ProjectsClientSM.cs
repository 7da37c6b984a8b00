// Stand-in for the host SDK's projects service client Melnotro.Sdk.DxpAppServer.ProjectsClientSM: it downloads a project's
// zipped files from the service address, which here is a folder (file://) or a server holding
// "<project GUID>/<revision>.zip" and "releases/<release revision GUID>.zip"; an empty session is refused with "Access denied!".
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Melnotro.Sdk.DxpAppServer
{
    public class ProjectsClientSM
    {
        private readonly string serviceUrl;

        public ProjectsClientSM(string serviceUrl)
        {
            this.serviceUrl = serviceUrl;
        }

        public string SessionID { get; set; }

        public Task<Stream> DownloadWorkingFilesForRevisionAsync(string projectGuid, string vcsRevision) => DownloadAsync($"{projectGuid}/{vcsRevision}.zip");

        public Task<Stream> DownloadProjectReleaseAsync(string revisionGuid) => DownloadAsync($"releases/{revisionGuid}.zip");

        private async Task<Stream> DownloadAsync(string path)
        {
            if (string.IsNullOrEmpty(SessionID))
                throw new InvalidOperationException("Access denied!");
            var request = WebRequest.Create(new Uri(new Uri(serviceUrl.TrimEnd('/') + "/"), path));
            request.Headers["SessionID"] = SessionID;
            using (var response = await request.GetResponseAsync().ConfigureAwait(false))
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
