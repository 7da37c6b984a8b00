/*
 * Builds the comments plug-in's service graph in Autofac and tests it against a host whose one
 * workspace project sits on a connected server with id server-1. Build registers most services as
 * single instances, two of them looked up by full type name. It adds the data provider's
 * registrations and a created ICommentUIService. Each test builds its own container, and the first
 * builds two, so a thread posted through one is read back by a fresh one. Host answers set in the
 * constructor hold for a whole test, and some are overwritten partway through.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Autofac;
using Host;
using Interop;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.ServerModule;
using Melnotro.Comments.ServerModule.Services;
using Melnotro.Comments.ServerModule.Settings;
using Rt_Comments.Interfaces;
using Rt_EDMS;
using RT_Workspace;
using Xunit;

namespace CommentsPlugin.Tests
{
    /// <summary>
    /// The comments plug-in's services joined as its Bootstrapper joins them, against the host
    /// stand-in and the in-memory comments service. The comments UI is WPF, which Mono lacks, so it is
    /// a stand-in here and the module itself (whose constructor builds the UI) is not created.
    /// </summary>
    public class CommentsPluginTests
    {
        /// <summary>
        /// Both the project's vault GUID and the server manager's vault GUID use this value, which
        /// is what puts the project on the connected server.
        /// </summary>
        private const string ServerGuid = "server-1";
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own project GUID and
        /// host.
        /// </summary>
        private readonly string projectGuid = Guid.NewGuid().ToString();
        private readonly PluginHost host = new PluginHost();
        private readonly IProject project = HostObject.Create<IProject>();

        public CommentsPluginTests()
        {
            HostObject.Answer(project, "DM_ManagedProjectGUID", projectGuid);
            HostObject.Answer(project, "DM_VaultGUID", ServerGuid);
            var workspace = HostObject.Create<IWorkspace>();
            HostObject.Answer(workspace, "DM_ProjectCount", 1);
            // With DM_ProjectCount at 1, this project is the only one the workspace reports.
            HostObject.Answer(workspace, "DM_Projects", project);
            HostObject.Answer(host.Client, "GetDXPWorkspace", workspace);

            var vault = HostObject.Create<IEDMS_Vault>();
            HostObject.Answer(vault, "GetVaultGUID", ServerGuid);
            var discovery = HostObject.Create<IEDMS_DiscoveryService>();
            // Each service URL is built from the service name passed in.
            HostObject.Answer(discovery, "GetServiceURL", args => "http://127.0.0.1/" + args[0]);
            var serverManager = HostObject.Create<IEDMS_DXPServerManager>();
            HostObject.Answer(serverManager, "IsConnected", true);
            HostObject.Answer(serverManager, "GetEnterpriseVault", vault);
            HostObject.Answer(serverManager, "GetDiscoveryService", discovery);
            HostObject.Answer(serverManager, "GetSessionID", "session-1");
            HostObject.Answer(host.Client, "GetDXPServerManager", serverManager);
        }

        private static IContainer Build()
        {
            var builder = new ContainerBuilder();
            var assembly = typeof(Bootstrapper).Assembly;
            builder.RegisterType<ProjectSettings>().As<Melnotro.Comments.Contracts.DataProvider.IProjectSettings>().SingleInstance();
            // Looked up by full name on the Bootstrapper's assembly, as is the document service on
            // the next line.
            builder.RegisterType(assembly.GetType("Melnotro.Comments.ServerModule.Adapters.CommentServiceAdapter")).As<ICommentService>().SingleInstance();
            builder.RegisterType(assembly.GetType("Melnotro.Comments.ServerModule.DocumentComments.CommentDocumentService")).As<ICommentDocumentService>().SingleInstance();
            builder.RegisterType<CommentAppService>().As<ICommentAppService>().SingleInstance();
            builder.RegisterType<UserManagerService>().As<IUserManagerService>().SingleInstance();
            builder.RegisterType<UserConnectionsProvider>().As<IUserConnectionsProvider>().SingleInstance();
            builder.RegisterType<DesignScreenshotService>().As<IDesignScreenshotService>().SingleInstance();
            // Unlike the other registrations this is not a single instance, so each resolve gets a
            // new scheduler.
            builder.RegisterType<CurrentContextActionScheduler>().As<ICurrentContextActionScheduler>();
            Melnotro.Comments.DataProvider.BootstrapperBuilder.Register(builder);
            // Registered after the data provider's registrations; in Autofac the last registration
            // of a service is the one resolved.
            builder.RegisterInstance(HostObject.Create<ICommentUIService>()).As<ICommentUIService>();
            return builder.Build();
        }

        [Fact]
        public async Task ThreadPlacedThroughTheComServiceIsNewUntilPostedThenHandedToItsDocument()
        {
            using var container = Build();
            var service = container.Resolve<ICommentService>();
            var thread = service.CreateCommentThreadGraphical();
            thread.SetEntityId(projectGuid);
            thread.SetDocumentUniqueId("doc-1");
            thread.SetText("Check this net");
            thread.AddDrawingItem(thread.CreateDrawingItem(TDrawingItemType.tditPolyline));
            Assert.Equal(1, thread.GetDrawingItemCount());
            // Places the thread without posting it; the provider below is what posts it.
            service.AddCommentThread(thread, 0);

            // The placed thread is counted with the flag true but not with false. An unknown
            // project gives -1 rather than 0.
            Assert.Equal(1, service.GetCommentThreadsCount(projectGuid, true));
            Assert.Equal(0, service.GetCommentThreadsCount(projectGuid, false));
            Assert.Equal(-1, service.GetCommentThreadsCount("no-such-project", true));

            // The provider is looked up by project GUID and returns the placed thread by its id,
            // which CreateCommentThreadAsync then posts.
            var provider = container.Resolve<ICommentServiceInternal>().GetProvider(projectGuid);
            var placed = provider.GetCommentThread(thread.GetThreadId());
            await provider.CreateCommentThreadAsync(placed);

            // A second, separately built container shares no single instances with the first, yet
            // still reads the posted thread for doc-1.
            using var reader = Build();
            var documentThreads = reader.Resolve<ICommentService>().GetDocumentCommentThreads(projectGuid, "doc-1");
            Assert.Equal(1, documentThreads.GetCount());
            Assert.Equal("Check this net", documentThreads.GetThread(0).GetText());
            // Threads are filtered by document, so doc-2 has none.
            Assert.Equal(0, service.GetDocumentCommentThreads(projectGuid, "doc-2").GetCount());
        }

        [Fact]
        public void CommentingNeedsTheProjectOnTheConnectedServerOrOffline()
        {
            using var container = Build();
            var service = container.Resolve<ICommentService>();
            // The project's vault GUID equals the connected server's, so commenting is available.
            Assert.True(service.CommentingAvailable(project, null, "Top.SchDoc", out _));

            // Answer replaces the earlier reply, so later calls in this test see the other server
            // and commenting is refused.
            HostObject.Answer(project, "DM_VaultGUID", "other-server");
            Assert.False(service.CommentingAvailable(project, null, "Top.SchDoc", out _));

            // With the managed GUID empty and an offline GUID set, commenting is available again
            // even though the vault GUID still differs.
            HostObject.Answer(project, "DM_ManagedProjectGUID", "");
            HostObject.Answer(project, "DM_OfflineProjectGUID", "offline-1");
            Assert.True(service.CommentingAvailable(project, null, "Top.SchDoc", out _));
        }

        [Fact]
        public void DocumentRenamesArePassedOnOnceTheHostReportsAConnection()
        {
            using var container = Build();
            var documents = container.Resolve<ICommentDocumentService>();
            var renames = new System.Collections.Generic.List<string>();
            documents.DocumentNameChanged += (s, e) => renames.Add(e.NewFullName);

            // Before any connection notification, this rename raises no event.
            documents.HandleDocumentNameChanged("C:/P/Old.SchDoc", "C:/P/First.SchDoc");
            Assert.Empty(renames);

            var connected = HostObject.Create<RT_ClientServerInterface.ISystemNotification>();
            // This code marks a connection update; host.Notify hands the notification to the
            // plug-in's listeners.
            HostObject.Answer(connected, "GetCode", (int)RT_ClientServerInterface.eNotificationCode.eNotify_vlt_UpdateConnection);
            host.Notify(connected);
            documents.HandleDocumentNameChanged("C:/P/Old.SchDoc", "C:/P/New.SchDoc");
            // Only the rename made after the notification reaches the handler, carrying the new
            // full name.
            Assert.Equal(new[] { "C:/P/New.SchDoc" }, renames);
        }

        [Fact]
        public void CacheHoldsScreenshotsUntilCleared()
        {
            // A fresh temp folder per run, so no earlier screenshot is found.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var screenshots = new DesignScreenshotService(folder);
            // The cache manager measures and clears the screenshot service's storage.
            var cache = new CacheManager(screenshots);
            Assert.Null(screenshots.GetCommentThreadDesignScreenshot("thread-1"));

            screenshots.SaveCommentThreadDesignScreenshot("thread-1", new byte[] { 1, 2, 3 });
            Assert.Equal(new byte[] { 1, 2, 3 }, screenshots.GetCommentThreadDesignScreenshot("thread-1"));
            // Saving three bytes gives a cache size of 3, so the size counts the bytes stored.
            Assert.Equal(3, cache.GetCacheSize());

            cache.ClearCache();
            Assert.Equal(0, cache.GetCacheSize());
            // Clearing removes the stored screenshot itself, not only the size count.
            Assert.Null(screenshots.GetCommentThreadDesignScreenshot("thread-1"));
        }
    }
}
