// Stand-in for the host SDK's library health service client Melnotro.Sdk.DxpAppServer.ComponentHealthRestClient: JSON over HTTP to the URL discovery gives.
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO;

namespace Melnotro.Sdk.DxpAppServer
{
    public class ComponentHealthRestClient
    {
        private readonly string url;

        public ComponentHealthRestClient(string url)
        {
            this.url = url.TrimEnd('/');
        }

        public Task<DtoReportInfo> GetComponentHealthReportInfoAsync(string sessionId, string reportName, CancellationToken token) =>
            GetAsync<DtoReportInfo>(sessionId, "/reports/" + Uri.EscapeDataString(reportName), token);

        public Task<DtoReportComponents> GetComponentsInfoByReportNameAsync(string sessionId, string reportName, int offset, CancellationToken token) =>
            GetAsync<DtoReportComponents>(sessionId, "/reports/" + Uri.EscapeDataString(reportName) + "/components?offset=" + offset, token);

        public Task<DtoComponentHealth> GetSingleComponentHealthInfoAsync(string sessionId, string componentGuid, CancellationToken token) =>
            GetAsync<DtoComponentHealth>(sessionId, "/components/" + Uri.EscapeDataString(componentGuid), token);

        private async Task<T> GetAsync<T>(string sessionId, string path, CancellationToken token)
        {
            var request = WebRequest.CreateHttp(url + path);
            request.Headers["X-Session"] = sessionId;
            using (token.Register(request.Abort))
            using (var response = await request.GetResponseAsync())
            using (var stream = response.GetResponseStream())
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }
}
