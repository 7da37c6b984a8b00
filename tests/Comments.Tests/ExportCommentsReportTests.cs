/*
 * Drives the comments exporter end to end through its COM-style factory. A thread with a red
 * screenshot and one reply is posted through the comments data provider; a page renderer is then
 * built for the same document, and its page is checked for the thread link and drawn to a bitmap.
 * The host client is wired so the exporter finds the workspace document by path and the comments
 * module by name. That module resolves services from the same Autofac container the thread was
 * posted through. A second test round-trips export settings through their parameter string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Host;
using Interop;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Exporter;
using Melnotro.Comments.Exporter.Report;
using Rt_Comments.Interfaces;
using RT_Workspace;
using Xunit;

namespace Comments.Tests
{
    /// <summary>
    /// The comments report an output job makes, through the exporter's COM factory.
    /// </summary>
    public class ExportCommentsReportTests
    {
        [Fact]
        public async Task ReportPageWithTwoCommentsAndAScreenshotIsDrawn()
        {
            // A fresh GUID per run keeps other runs' threads out of this project. The same value
            // is given to the provider's IProjectInfo and to the workspace project below, which is
            // how the renderer reaches the posted thread.
            string projectGuid = Guid.NewGuid().ToString();
            var builder = new ContainerBuilder();
            var settings = HostObject.Create<IProjectSettings>();
            HostObject.Answer(settings, "GetCommentServiceUrl", "http://127.0.0.1/comments");
            HostObject.Answer(settings, "GetSessionId", "session-1");
            // args[1] is the thread id. The test later expects this link with an
            // openedFrom=CommentsReport query appended to it.
            HostObject.Answer(settings, "GetCommentThreadLink", args => "http://127.0.0.1/threads/" + args[1]);
            var users = HostObject.Create<IUserManagerService>();
            HostObject.Answer(users, "GetUsersInfoByID", args => Task.FromResult<IEnumerable<UserProfileInfo>>(
                new[] { new UserProfileInfo { UserID = "session-1", FirstName = "Ann", LastName = "Lee" } }));
            builder.RegisterInstance(settings);
            builder.RegisterInstance(users);
            builder.RegisterInstance(HostObject.Create<ICommentAppService>());
            builder.RegisterInstance(HostObject.Create<IUserConnectionsProvider>());
            // Adds the data provider's own registrations after the host-side instances it depends
            // on. The container is built once and shared through Resolver.
            Melnotro.Comments.DataProvider.BootstrapperBuilder.Register(builder);
            var resolver = new Resolver(builder.Build());

            var projectInfo = HostObject.Create<IProjectInfo>();
            HostObject.Answer(projectInfo, "ManagedProjectGUID", projectGuid);
            var provider = resolver.Resolve<ICommentServiceInternal>().GetProvider(projectInfo);
            var thread = CommentThreadGraphical.CreateNew();
            thread.Text = "Move C1 closer to U3";
            thread.Document = new DocumentIdentity("doc-1", "Top.SchDoc", "SCH");
            // A solid red 200x120 PNG. Its red pixels are what the first colour assertion looks
            // for after drawing.
            thread.DesignScreenshotImageData = Png(Color.Red);
            var posted = await provider.CreateCommentThreadAsync(thread);
            // A reply to the posted thread, so the report holds two comments: the thread text and
            // Done.
            await provider.CreateCommentAsync(posted.Guid, "Done", null);

            var host = new PluginHost();
            var project = HostObject.Create<IProject>();
            HostObject.Answer(project, "DM_ManagedProjectGUID", projectGuid);
            var document = HostObject.Create<IDocument>();
            HostObject.Answer(document, "DM_DocumentID", "doc-1");
            HostObject.Answer(document, "DM_FileName", "Top.SchDoc");
            HostObject.Answer(document, "DM_DocumentKind", "SCH");
            HostObject.Answer(document, "DM_Project", project);
            var workspace = HostObject.Create<IWorkspace>();
            // Only the exact path later passed to CreatePageRenderer yields the document; any
            // other path gets null.
            HostObject.Answer(workspace, "DM_GetDocumentFromPath", args => (string)args[0] == "/p/Top.SchDoc" ? document : null);
            HostObject.Answer(host.Client, "GetDXPWorkspace", workspace);
            // The exporter reaches the comments services by looking up the module named Comments,
            // the same name Resolver's constructor passes to its base.
            HostObject.Answer(host.Client, "GetServerModuleByName", args => (string)args[0] == "Comments" ? resolver : null);

            IExportCommentsFactory factory = new Factory();
            var commentsSettings = factory.CreateExportCommentsSettings();
            // Turned on so the original screenshot's red is expected on the drawn page.
            commentsSettings.SetIncludeOriginalScreenshot(true);
            var rendererSettings = factory.CreateRendererSettings();
            rendererSettings.SetPageWidth(1200);
            rendererSettings.SetPageHeight(1600);
            var renderer = factory.CreatePageRenderer("/p/Top.SchDoc", commentsSettings, rendererSettings);
            // Page count and pages are read only after Refresh has run.
            renderer.Refresh();

            Assert.Equal(1, renderer.GetPageCount());
            var page = (ReportPage)renderer.GetPage(0);
            var links = page.GetHyperlinks();
            Assert.Contains(Enumerable.Range(0, links.GetCount()).Select(i => links.GetLocatedHyperlinkByIndex(i).GetHyperlink().GetUrl()),
                url => url == "http://127.0.0.1/threads/" + posted.Guid + "?openedFrom=CommentsReport");
            using (var bitmap = new Bitmap(1200, 1600))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                page.Draw(graphics);
                // Samples every tenth pixel in each direction: 120 by 160 gives 19,200 points
                // spread over the 1200x1600 page, without reading every pixel.
                var pixels = from x in Enumerable.Range(0, 120) from y in Enumerable.Range(0, 160) select bitmap.GetPixel(x * 10, y * 10);
                // Red comes from the screenshot; the next check looks for dark pixels, as drawn
                // text leaves on the white background.
                Assert.Contains(pixels, p => p.R > 200 && p.G < 50 && p.B < 50);
                Assert.Contains(pixels, p => p.R < 80 && p.G < 80 && p.B < 80);
            }
        }

        [Fact]
        public void SettingsRoundTripThroughTheParameterString()
        {
            IExportCommentsFactory factory = new Factory();
            var settings = factory.CreateExportCommentsSettings();
            settings.SetIncludeEntireDesign(true);
            // DateTime equality compares ticks only, so this Local value still equals the
            // unspecified-kind value FromOADate returns.
            var from = new DateTime(2026, 3, 1, 9, 30, 0, DateTimeKind.Local);
            settings.SetPeriodFrom(from.ToOADate());

            var read = factory.CreateExportCommentsSettings();
            read.ImportFromParameters(settings.ExportToParameters());
            Assert.True(read.GetIncludeEntireDesign());
            // Never set on the source, so it reads back as false, and PeriodTo reads back as 0.
            Assert.False(read.GetIncludeOriginalScreenshot());
            Assert.Equal(from, DateTime.FromOADate(read.GetPeriodFrom()));
            Assert.Equal(0, read.GetPeriodTo());

            // Neither an empty string nor a string whose Record names another view changes what
            // was already read, so IncludeEntireDesign stays true.
            read.ImportFromParameters("");
            read.ImportFromParameters("Record=OtherView|IncludeEntireDesign=False");
            Assert.True(read.GetIncludeEntireDesign());
        }

        /// <summary>
        /// Encodes a bitmap filled with one colour as PNG bytes. The stream is read before the
        /// using blocks dispose it.
        /// </summary>
        private static byte[] Png(Color color)
        {
            using (var bitmap = new Bitmap(200, 120))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(color);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>The comments plug-in's module as the exporter finds it in the host.</summary>
        private sealed class Resolver : DXP.ServerModule, ICommentTypeResolver
        {
            private readonly IContainer container;

            /// <summary>
            /// The module name Comments is what the host's GetServerModuleByName answer matches in
            /// the first test.
            /// </summary>
            public Resolver(IContainer container) : base("Comments") => this.container = container;

            /// <summary>
            /// Returns null; the tests never open a document through this module.
            /// </summary>
            protected override RT_ClientServerInterface.IServerDocument NewDocumentInstance(string kind, string fileName) => null;

            /// <summary>
            /// Every service the exporter asks for comes from the container the thread was posted
            /// through, so both sides share its registrations.
            /// </summary>
            public TService Resolve<TService>() => container.Resolve<TService>();
        }
    }
}
