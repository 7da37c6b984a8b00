// Stand-in for the host SDK's part synchronization client Melnotro.Sdk.DxpAppServer.PlmPartSyncClient: JSON over HTTP to the service URL.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Sdk.DxpAppServer.Contracts.PlmPartSyncService;

namespace Melnotro.Sdk.DxpAppServer
{
    public class PlmPartSyncClient
    {
        private readonly string sessionId;
        private readonly string url;

        public PlmPartSyncClient(string sessionId, string url, string version)
        {
            this.sessionId = sessionId;
            this.url = url.TrimEnd('/') + "/v" + version;
        }

        public Task<List<DTOPlmPartTimestamp>> GetTimestampsAsync(string plmInstanceId, CancellationToken token) =>
            SendAsync<object, List<DTOPlmPartTimestamp>>("GET", plmInstanceId + "/timestamps", null, token);

        public Task<List<DTOPlmPartResult>> RemovePartsAsync(string plmInstanceId, ICollection<DTOPlmPartTimestamp> parts, CancellationToken token) =>
            SendAsync<ICollection<DTOPlmPartTimestamp>, List<DTOPlmPartResult>>("POST", plmInstanceId + "/remove", parts, token);

        public Task<List<DTOPlmPartResult>> RemoveAllPartsAsync(string plmInstanceId, CancellationToken token) =>
            SendAsync<object, List<DTOPlmPartResult>>("POST", plmInstanceId + "/removeall", null, token);

        public Task<List<DTOPlmPartResult>> UploadPartAsync(string plmInstanceId, ICollection<DTOPlmPart> parts, CancellationToken token) =>
            SendAsync<ICollection<DTOPlmPart>, List<DTOPlmPartResult>>("POST", plmInstanceId + "/upload", parts, token);

        private async Task<TResult> SendAsync<TBody, TResult>(string method, string path, TBody body, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            var request = WebRequest.CreateHttp(url + "/" + WebUtility.UrlEncode(path.Substring(0, path.IndexOf('/'))) + path.Substring(path.IndexOf('/')));
            request.Method = method;
            request.Headers["X-Session"] = sessionId;
            if (body != null)
            {
                request.ContentType = "application/json";
                using (var stream = await request.GetRequestStreamAsync())
                {
                    new DataContractJsonSerializer(typeof(TBody), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true }).WriteObject(stream, body);
                }
            }
            else if (method == "POST")
            {
                request.ContentLength = 0;
            }

            using (token.Register(request.Abort))
            using (var response = await request.GetResponseAsync())
            using (var stream = response.GetResponseStream())
            {
                return (TResult)new DataContractJsonSerializer(typeof(TResult), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true }).ReadObject(stream);
            }
        }
    }
}
