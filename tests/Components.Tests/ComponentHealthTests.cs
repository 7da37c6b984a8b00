/*
 * Runs the component health service against an HTTP listener on this machine. Serve answers each
 * request on a background thread and records every path. It also points the host's discovery
 * service at the listener, so the service under test reaches it through the host. The test enables
 * the LibraryHealth option and reads the "Missing models" report, which the service fetches page
 * by page. It then reads one component's issues and checks which levels are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using DXP;
using Host;
using Interop;
using Melnotro.ComponentHealth.Common;
using Melnotro.Edp.UI.Controls.ComponentHealth;
using Xunit;

// The tests that start the host share its client (DXP.GlobalVars.Client), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Components.Tests
{
    public class ComponentHealthTests
    {
        /// <summary>A library health service on this machine: a report of 250 components, pages of at most 100.</summary>
        internal static HttpListener Serve(List<string> requests)
        {
            // The port is drawn from 20000 to 39999; the upper bound of Next is exclusive. If the
            // port is taken, Start throws.
            var port = new Random().Next(20000, 40000);
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The loop lasts while the listener runs. Disposing it at the end of the test's using
            // makes GetContext throw HttpListenerException, which ends the thread.
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch (HttpListenerException) { return; }
                    var path = context.Request.Url.PathAndQuery;
                    requests.Add(path);
                    string body;
                    if (path.StartsWith("/reports/Missing%20models/components?offset="))
                    {
                        // The offset is read as everything after the first '=', so it must be the
                        // only query value.
                        var offset = int.Parse(path.Substring(path.IndexOf('=') + 1));
                        // Each page holds at most 100 of the 250 components. Offset 0 gives 0–99,
                        // 100 gives 100–199, and 200 gives 200–249, which is only 50 items.
                        body = "{\"Components\":[" + string.Join(",", Enumerable.Range(offset, Math.Min(100, 250 - offset)).Select(i => $"{{\"RevisionGuid\":\"r_{i}\"}}")) + "]}";
                    }
                    else if (path == "/reports/Missing%20models")
                        body = "{\"IssuesCount\":250}";
                    else
                        body = "{\"Areas\":[{\"Name\":\"Models\",\"Title\":\"Models\",\"Issues\":[{\"Name\":\"NoFootprint\",\"Level\":\"Error\",\"Details\":[{\"Type\":\"PCB\"},{\"Type\":\"3D\"}]},{\"Name\":\"Released\",\"Level\":\"Status\"}]},"
                             + "{\"Name\":\"Parameters\",\"Issues\":[{\"Name\":\"Note\",\"Level\":\"Status\"}]}]}";
                    var bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            var discovery = GlobalVars.Client.GetDXPServerManager().GetDiscoveryService();
            HostObject.Answer(discovery, "LibraryHealthServiceUrl", $"http://127.0.0.1:{port}/");
            return listener;
        }

        [Fact]
        public void ReportIsLoadedPageByPageAndIssuesAreFilteredByLevel()
        {
            // Creating the host sets GlobalVars.Client, which Serve and the options below rely on.
            new PluginHost();
            var options = GlobalVars.Client.GetInternalOptions();
            HostObject.Answer(options, "OptionExists", args => (string)args[0] == "LibraryHealth");
            HostObject.Answer(options, "ReadBoolean", true);
            var requests = new List<string>();
            using (Serve(requests))
            {
                var guids = ComponentHealthService.GetComponentGuidsByReportName("Missing models").Result;
                Assert.Equal(250, guids.Count);
                // The server sends "r_0" to "r_249", but the test expects the numbers alone, in
                // page order.
                Assert.Equal("0", guids[0]);
                Assert.Equal("249", guids[249]);
                Assert.Equal(new[] { "offset=0", "offset=100", "offset=200" },
                    requests.Where(r => r.Contains("offset=")).Select(r => r.Substring(r.IndexOf('?') + 1)));

                // Only the Models area remains, and only its Error issue. Parameters drops out
                // because its single issue is Status. The details arrive joined as "PCB,3D".
                var area = Assert.Single(ComponentHealthService.GetComponentIssues("C1").Result);
                var issue = Assert.Single(area.Issues);
                Assert.Equal(ComponentIssueLevel.Error, issue.Level);
                Assert.Equal("PCB,3D", issue.Details);
            }
        }
    }
}
