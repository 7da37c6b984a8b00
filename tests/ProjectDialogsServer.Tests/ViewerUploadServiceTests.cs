/*
 * Runs ViewerUploadService.Upload against an HttpListener on a free loopback port that answers the
 * viewer API. The path /api/widget/set returns the test's upload answer, /shell/get-token/D1
 * returns a token containing a space, and any other path returns an empty JSON object. The link
 * the service returns must be built on the viewer URL, with the token escaped.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Interop;
using Melnotro.ProjectDialogs.AFS;
using Melnotro.ProjectDialogs.Interfaces;
using Xunit;

namespace ProjectDialogsServer.Tests
{
    public class ViewerUploadServiceTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string url;
        private readonly string design = Path.GetTempFileName();

        public ViewerUploadServiceTests()
        {
            // Binding to port 0 lets the OS pick a free port; the socket is stopped so the
            // listener can take the same port.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            url = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(url);
            listener.Start();
        }

        public void Dispose()
        {
            listener.Close();
            File.Delete(design);
        }

        /// <summary>
        /// Each call starts a loop that serves requests until the listener is closed; Dispose
        /// closes it, which ends the loop.
        /// </summary>
        private Task<string> Upload(string uploadAnswer, string viewerUrl = "https://viewer.example/")
        {
            var defaults = HostObject.Create<IDefaultsProvider>();
            HostObject.Answer(defaults, "GetMelnotroViewerUrl", viewerUrl);
            HostObject.Answer(defaults, "GetMelnotroViewerApiUrl", url);
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    // The designId D1 in the upload answer is what leads the service to request
                    // the D1 token.
                    string answer = context.Request.Url.AbsolutePath == "/api/widget/set" ? uploadAnswer
                        : context.Request.Url.AbsolutePath == "/shell/get-token/D1" ? "{\"token\":\"T 1\"}" : "{}";
                    byte[] body = Encoding.UTF8.GetBytes(answer);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            return new ViewerUploadService(defaults).Upload(design, "Board");
        }

        [Fact]
        public async Task UploadAnswersTheViewerLinkWithTheToken()
        {
            // The space in the token is escaped as %20 in the query.
            Assert.Equal("https://viewer.example/viewer?token=T%201", await Upload("{\"designId\":\"D1\",\"status\":\"Ok\"}"));
        }

        [Fact]
        public async Task ADesignOpenElsewhereIsUploadedAndTheLinkKeepsTheViewersPort()
        {
            // The file is held open with FileShare.Read, so the upload has to read it while it is
            // shared.
            using (File.Open(design, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
            {
                // A port on the viewer URL is kept in the returned link.
                Assert.Equal("https://viewer.example:8443/viewer?token=T%201",
                    await Upload("{\"designId\":\"D1\",\"status\":\"Ok\"}", "https://viewer.example:8443/"));
            }
        }

        [Fact]
        public async Task AnUploadErrorThrowsTheServersMessage()
        {
            // An Error status makes Upload throw an Exception carrying the server's message field.
            var error = await Assert.ThrowsAsync<Exception>(() => Upload("{\"status\":\"Error\",\"message\":\"Too large\"}"));
            Assert.Equal("Too large", error.Message);
        }
    }
}
