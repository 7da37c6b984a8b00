/*
 * Uploads a local file to the viewer API and turns the result into a viewer link. Upload first
 * posts the file as multipart form data and reads a design ID from the JSON reply. It then
 * requests a token for that ID and builds a viewer URL that carries the token. Both base addresses
 * come from the defaults provider and are parsed only on first use.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using Melnotro.ProjectDialogs.Interfaces;
using System.IO;

namespace Melnotro.ProjectDialogs.AFS
{
    public class ViewerUploadService : IViewerUploadService
    {
        /// <summary>
        /// JSON reply of the get-token call; only Token is read.
        /// </summary>
        [DataContract]
        class LinkResult
        {
            [DataMember(Name = "token")]
            public string Token { get; set; }

            [DataMember(Name = "status")]
            public string Status { get; set; }

            [DataMember(Name = "message")]
            public string Message { get; set; }

            [DataMember(Name = "details")]
            public string Details { get; set; }
        }

        /// <summary>
        /// JSON reply of the upload call; DesignId is returned, and Status and Message decide
        /// failure.
        /// </summary>
        [DataContract]
        class UploadResult
        {
            [DataMember(Name = "designId")]
            public string DesignId { get; set; }

            [DataMember(Name = "status")]
            public string Status { get; set; }

            [DataMember(Name = "message")]
            public string Message { get; set; }

            [DataMember(Name = "details")]
            public string Details { get; set; }
        }

        /// <summary>
        /// One static HttpClient serves every instance and call, so connections are reused.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Parsed on first access, so an invalid configured URL throws during an upload, not in the
        /// constructor.
        /// </summary>
        private readonly Lazy<Uri> apiMelnotroViewer;
        private readonly Lazy<Uri> melnotroViewer;
        private readonly IDefaultsProvider defaultsProvider;

        public ViewerUploadService(IDefaultsProvider defaultsProvider)
        {
            melnotroViewer = new Lazy<Uri>(() => new Uri(defaultsProvider.GetMelnotroViewerUrl()));
            apiMelnotroViewer = new Lazy<Uri>(() => new Uri(defaultsProvider.GetMelnotroViewerApiUrl()));
            this.defaultsProvider = defaultsProvider;
        }

        public async Task<string> Upload(string pathToFile, string title)
        {
            string uploadId = await UploadFile(pathToFile);

            return await GetViewerLinkByUploadId(uploadId, title);
        }

        private async Task<string> GetViewerLinkByUploadId(string uploadId, string title)
        {
            // Only the scheme, host and port of the API address are kept, and the path is
            // replaced: upload ID 42 with title "My design" gives path shell/get-token/42 and
            // query fileName=My%20design.
            var builder = new UriBuilder(apiMelnotroViewer.Value.Scheme, apiMelnotroViewer.Value.Host, apiMelnotroViewer.Value.Port,
                "shell/get-token/" + uploadId)
            {
                Query = $"fileName={Uri.EscapeDataString(title ?? string.Empty)}"
            };

            using (var message = await httpClient.GetAsync(builder.ToString()))
            {
                Stream stream = await message.Content.ReadAsStreamAsync();

                var serializer = new DataContractJsonSerializer(typeof(LinkResult));

                LinkResult linkResult = (LinkResult)serializer.ReadObject(stream);

                // If the reply has no token, Uri.EscapeDataString receives null and throws
                // ArgumentNullException; otherwise the link points at the viewer host's viewer
                // path and is returned in escaped form.
                return new UriBuilder(melnotroViewer.Value.Scheme, melnotroViewer.Value.Host, melnotroViewer.Value.Port, "viewer")
                {
                    Query = $"token={Uri.EscapeDataString(linkResult.Token)}"
                }.Uri.GetComponents(UriComponents.Scheme | UriComponents.UserInfo | UriComponents.Host | UriComponents.Port
                    | UriComponents.Path | UriComponents.Query | UriComponents.Fragment, UriFormat.UriEscaped);
            }
        }

        private async Task<string> UploadFile(string pathToFile)
        {
            var builder = new UriBuilder(apiMelnotroViewer.Value.Scheme, apiMelnotroViewer.Value.Host, apiMelnotroViewer.Value.Port, "api/widget/set");

            using (var content = new MultipartFormDataContent())
            {
                // The file is opened read-only but with ReadWrite sharing, so it can be sent while
                // another process still writes to it; disposing the multipart content disposes the
                // stream.
                content.Add(new StreamContent(File.Open(pathToFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)), "File", Path.GetFileName(pathToFile));
                content.Add(new StringContent("true"), "HideSrc");
                content.Add(new StringContent("none"), "Outputs");
                content.Add(new StringContent(defaultsProvider.GetProductName() + " " + defaultsProvider.CurrentProductFullBuild()), "Origin");

                using (var message = await httpClient.PostAsync(builder.ToString(), content))
                {
                    // A non-success HTTP status throws HttpRequestException before the body is
                    // read, so the check below can only react to a JSON Status of "Error".
                    message.EnsureSuccessStatusCode();

                    Stream stream = await message.Content.ReadAsStreamAsync();

                    var serializer = new DataContractJsonSerializer(typeof(UploadResult));

                    UploadResult uploadResult = (UploadResult)serializer.ReadObject(stream);

                    // An error reported in the body surfaces as an exception that carries the
                    // server's message.
                    if (!message.IsSuccessStatusCode || uploadResult.Status == "Error")
                    {
                        throw new Exception(uploadResult.Message);
                    }

                    return uploadResult.DesignId;
                }
            }
        }
    }
}
