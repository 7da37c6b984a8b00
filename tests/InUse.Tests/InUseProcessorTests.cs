/*
 * Runs a small HTTP service inside the test class. The constructor picks a free loopback port,
 * starts an HttpListener and runs Serve on a background thread. Serve records every request and
 * answers it with the JSON object configured for its last path segment, an empty StatesResponse,
 * or a configured error status. The tests point an InUseProcessor's REST client at that URL and
 * drive it through project updates, push notifications and closes. They then inspect the recorded
 * requests and the processor's events and state. InUseManagerTests reuses the same service through
 * Url, Answer, RequestCount and LastRequestBody, and Dispose closes the listener, which ends
 * Serve.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Host;
using Melnotro.Dxp.Edms.InUseManager.Model;
using Melnotro.Dxp.Edms.InUseManager.Services;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Contracts.InUseService;
using Newtonsoft.Json;
using Xunit;

namespace InUse.Tests
{
    /// <summary>
    /// The processor and its REST client against a small in-use service on 127.0.0.1: the test
    /// gives each resource its answer and reads what the client sent.
    /// </summary>
    public sealed class InUseProcessorTests : IDisposable
    {
        /// <summary>
        /// Me is the local user the processor is created with, and Other only appears in pushed
        /// states. Document is a backslash relative path that is compared verbatim in the sent
        /// requests.
        /// </summary>
        private const string Me = "me-guid";
        private const string Other = "other-guid";
        private const string ProjectGuid = "project-1";
        private const string Document = @"Sch\A.SchDoc";

        private readonly HttpListener listener = new HttpListener();
        private readonly string url;
        /// <summary>
        /// Each request is stored as a tuple in arrival order: last path segment plus query string,
        /// session header value, body. Serve adds to it under a lock because it runs on its own
        /// thread.
        /// </summary>
        private readonly List<Tuple<string, string, string>> requests = new List<Tuple<string, string, string>>();
        /// <summary>
        /// Answer builders are keyed by the last path segment, and each one receives the request
        /// body.
        /// </summary>
        private readonly Dictionary<string, Func<string, object>> answers = new Dictionary<string, Func<string, object>>();
        /// <summary>
        /// Zero means answer 200 with JSON; any other value is sent as the status, with the body
        /// "failed". xUnit builds a new instance for each test, so this value and the answers never
        /// carry over between tests.
        /// </summary>
        private int errorStatus;

        public InUseProcessorTests()
        {
            new PluginHost();
            // Binding port 0 lets the OS pick a free port. The socket is stopped right away so
            // that HttpListener can take that port.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            // HttpListener prefixes must end with a slash, and the listener then receives every
            // path under /inuse/.
            url = $"http://127.0.0.1:{port}/inuse/";
            listener.Prefixes.Add(url);
            listener.Start();
            // The thread is a background thread, so a running listener cannot keep the test
            // process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // GetContext blocks until the next request. Once Dispose closes the listener
                    // it throws, which ends the loop and the thread.
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                // AbsolutePath excludes the query, so "/inuse/userstate?api-version=1.0" yields
                // "userstate" here. The query is appended only when the request is recorded.
                var resource = context.Request.Url.AbsolutePath.Split('/').Last();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    body = reader.ReadToEnd();
                }
                lock (requests)
                {
                    requests.Add(Tuple.Create(resource + context.Request.Url.Query, context.Request.Headers[InUseRestClient.SessionIdHeader], body));
                }
                context.Response.StatusCode = errorStatus != 0 ? errorStatus : 200;
                // A known resource gets its builder's object serialised as JSON, and any other
                // resource gets an empty StatesResponse.
                var answer = errorStatus != 0 ? "failed" : JsonConvert.SerializeObject(answers.TryGetValue(resource, out var make) ? make(body) : new StatesResponse());
                var data = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        }

        public string Url => url;

        public int RequestCount => requests.Count;

        public string LastRequestBody => requests.Last().Item3;

        /// <summary>
        /// The stored builder ignores the body and always returns the same object.
        /// </summary>
        public void Answer(string resource, object answer) => answers[resource] = body => answer;

        public void Dispose() => listener.Close();

        private InUseProcessor CreateProcessor()
        {
            var users = new UsersService(new IDSClient("http://127.0.0.1:1/ids"), null, Path.GetTempPath());
            // Session "session-1" and API version "1.0" come back as the session header and the
            // "api-version=1.0" query. Me is the local user GUID.
            return new InUseProcessor(new InUseRestClient("session-1", url, "1.0"), users, Me);
        }

        /// <summary>
        /// Builds a single project with GUID ProjectGuid, rooted at C:\Board and holding the given
        /// documents.
        /// </summary>
        private static LocalProjectState Project(params LocalDocumentState[] documents) => new LocalProjectState
        {
            ProjectGuid = ProjectGuid,
            ProjectFullPath = @"C:\Board\Board.PrjPcb",
            ProjectFolder = @"C:\Board",
            DocumentStates = documents.ToList()
        };

        /// <summary>
        /// The full path is the project folder plus the relative path, so Doc(Document, ...) gives
        /// C:\Board\Sch\A.SchDoc. The modified argument sets the VCS-modified flag.
        /// </summary>
        private static LocalDocumentState Doc(string relativePath, LocalDocumentAction action, bool modified = false) => new LocalDocumentState
        {
            FullPath = @"C:\Board\" + relativePath,
            RelativePath = relativePath,
            OriginalRelativePath = relativePath,
            UserAction = action,
            VcsModified = modified
        };

        /// <summary>
        /// Project and document share one version number, so State(2, ...) announces version 2 of
        /// both.
        /// </summary>
        private static StatesResponse State(long version, params DocumentUsage[] usages) => new StatesResponse
        {
            Projects = new List<ProjectState>
            {
                new ProjectState
                {
                    Guid = ProjectGuid,
                    Version = version,
                    Documents = new List<ProjectDocumentState>
                    {
                        new ProjectDocumentState { RelativePath = Document, Version = version, Usages = usages.ToList() }
                    }
                }
            }
        };

        private static DocumentUsage Usage(string user, UserAction action) => new DocumentUsage { UserGuid = user, Action = action };

        [Fact]
        public void EditingADocumentReportsItsUsersAndAPushedSecondEditorIsAConflict()
        {
            answers["userstate"] = body => State(1, Usage(Me, UserAction.Edit));
            // Pushed states add Other as a second editor at version 2.
            answers["states"] = body => State(2, Usage(Me, UserAction.Edit), Usage(Other, UserAction.Edit));
            using (var processor = CreateProcessor())
            using (var usersChanged = new AutoResetEvent(false))
            using (var conflict = new ManualResetEvent(false))
            {
                var changed = new List<string>();
                // An AutoResetEvent clears itself after each successful WaitOne.
                processor.DocumentUsersChanged += (s, e) => { changed.Add(e.DocumentRelativePath); usersChanged.Set(); };
                processor.ConflictEditorAppeared += (s, e) => conflict.Set();

                // Reporting an edited document makes the processor post userstate and raise
                // DocumentUsersChanged from the reply.
                processor.UpdateLocalProjectStates(new[] { Project(Doc(Document, LocalDocumentAction.Edit)) });
                Assert.True(usersChanged.WaitOne(5000));
                // Single also proves that the update made exactly one request.
                var sent = requests.Single();
                Assert.Equal("userstate?api-version=1.0", sent.Item1);
                Assert.Equal("session-1", sent.Item2);
                var usage = JsonConvert.DeserializeObject<SetUserStateRequest>(sent.Item3).Projects.Single();
                Assert.Equal(new[] { Document }, usage.EditedDocuments);
                Assert.Equal(new[] { Document }, changed);
                Assert.False(conflict.WaitOne(0));

                // Version 2 is newer than the known version 1, so the processor asks for states
                // with LatestKnownVersion 1. The second editor in the reply raises the conflict.
                processor.HandleProjectPushNotification(new ProjectWsMessage { ProjectGuid = ProjectGuid, Version = 2 });
                Assert.True(conflict.WaitOne(5000));
                var asked = JsonConvert.DeserializeObject<StatesRequest>(requests.Last().Item3).Projects.Single();
                Assert.Equal(1, asked.LatestKnownVersion);
                // The lower-case path still finds the document, so the lookup ignores case.
                var states = processor.GetLocalAndRemoteDocumentState(@"c:\board\" + Document);
                Assert.Equal(LocalDocumentAction.Edit, states.Item1.UserAction);
                // Item1 is the local state and Item2 the remote one. The users keep the order of
                // the reply.
                Assert.Equal(new[] { Me, Other }, states.Item2.Usages.Select(u => u.UserGuid));
            }
        }

        [Fact]
        public void ClosingAProjectKeepsOnlyModifiedEditsAndAPushOfTheKnownVersionAsksNothing()
        {
            answers["userstate"] = body => State(1, Usage(Me, UserAction.Edit));
            using (var processor = CreateProcessor())
            using (var usersChanged = new ManualResetEvent(false))
            {
                processor.DocumentUsersChanged += (s, e) => usersChanged.Set();
                // Both documents are being edited, but only the first has VCS changes.
                processor.UpdateLocalProjectStates(new[] { Project(Doc(Document, LocalDocumentAction.Edit, modified: true), Doc("B.PcbDoc", LocalDocumentAction.Edit)) });
                Assert.True(usersChanged.WaitOne(5000));

                // A push of the already known version 1 sends nothing. The count of 2 below is the
                // initial userstate plus the close.
                processor.HandleProjectPushNotification(new ProjectWsMessage { ProjectGuid = ProjectGuid, Version = 1 });
                // runSynchronously makes the close request complete before the assertions read the
                // recorded requests.
                processor.CloseProjects(new[] { ProjectGuid }, runSynchronously: true);

                Assert.Equal(2, requests.Count);
                var closed = JsonConvert.DeserializeObject<SetUserStateRequest>(requests[1].Item3).Projects.Single();
                // On close, an edit with local modifications is still reported as edited, while
                // the unmodified one is reported as closed.
                Assert.Equal(new[] { Document }, closed.EditedDocuments);
                Assert.Equal(new[] { "B.PcbDoc" }, closed.ClosedDocuments);
                // Closing the only project leaves no local project states.
                Assert.Empty(processor.GetLocalProjectStates());
            }
        }

        [Fact]
        public void AServiceErrorIsReportedWithItsStatus()
        {
            // Every request now gets status 503 with the body "failed", and the client puts both
            // in the InvalidOperationException message.
            errorStatus = 503;
            var client = new InUseRestClient("session-1", url, "1.0");
            var error = Assert.Throws<InvalidOperationException>(() => client.GetStates(new StatesRequest()));
            Assert.Contains("503", error.Message);
            Assert.Contains("failed", error.Message);
        }
    }
}
