/*
 * Drives one project's comment threads end to end through the provider that the data provider's
 * Autofac registrations build, and checks what other providers for the same project read back.
 * Provider() builds a fresh container on every call, so each provider keeps its own loaded
 * threads, and a change shows in another provider only when that provider reads back from the
 * comments service. The tests post threads and comments, read them back, and feed raw JSON push
 * messages into the captured handler to check that the loaded threads change. They also cover user
 * settings, legacy serialized markup and user key lookup.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Interop;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO;
using Rt_Comments.Interfaces;
using Xunit;

namespace Comments.Tests
{
    /// <summary>
    /// One project's comments through the data provider as the plug-in's container joins it, against
    /// the in-memory comments service.
    /// </summary>
    public class CommentsProjectTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every provider built within one test opens
        /// this same project, and push messages can name it.
        /// </summary>
        private readonly string projectGuid = Guid.NewGuid().ToString();
        /// <summary>
        /// Overwritten each time Provider() runs, so it holds the notification handler of the most
        /// recently built provider.
        /// </summary>
        private Func<string, bool> pushHandler;

        /// <summary>
        /// Registers host fakes for the settings (service address and the given session id), the
        /// comment app service and user connections, then adds the data provider's own
        /// registrations. It then resolves the provider for a project whose managed Guid is
        /// projectGuid.
        /// </summary>
        private IProjectCommentServiceInternal Provider(string sessionId = "session-1")
        {
            var builder = new ContainerBuilder();
            var settings = HostObject.Create<IProjectSettings>();
            HostObject.Answer(settings, "GetCommentServiceUrl", "http://127.0.0.1/comments");
            HostObject.Answer(settings, "GetSessionId", sessionId);
            var appService = HostObject.Create<ICommentAppService>();
            // Keeps the handler the provider passes when it registers for server notifications;
            // the tests later call it directly with JSON strings.
            HostObject.Answer(appService, "RegisterNotificationHandlerForServer", args => pushHandler = (Func<string, bool>)args[0]);
            builder.RegisterInstance(settings);
            builder.RegisterInstance(appService);
            builder.RegisterInstance(HostObject.Create<IUserConnectionsProvider>());
            Melnotro.Comments.DataProvider.BootstrapperBuilder.Register(builder);
            var project = HostObject.Create<IProjectInfo>();
            HostObject.Answer(project, "ManagedProjectGUID", projectGuid);
            return builder.Build().Resolve<ICommentServiceInternal>().GetProvider(project);
        }

        /// <summary>
        /// An unsaved thread on one schematic document at (10, 40), with one blue two-point
        /// polyline and a three-byte screenshot, so that read-back can be compared field by field.
        /// </summary>
        private static CommentThreadGraphical PlaceThread(string text)
        {
            var thread = CommentThreadGraphical.CreateNew();
            thread.Text = text;
            thread.Document = new DocumentIdentity("doc-1", "Top.SchDoc", "SCH");
            thread.AreaLeft = 10;
            thread.AreaTop = 40;
            thread.AddDrawingItem(new PolylineDrawingItem(new[] { new Point(1, 2), new Point(3, 4) }) { Color = Color.Blue });
            thread.DesignScreenshotImageData = new byte[] { 1, 2, 3 };
            return thread;
        }

        [Fact]
        public async Task ThreadAndCommentsArePostedReadBackAndDeleted()
        {
            var provider = Provider();
            var placed = PlaceThread("Check this net");
            provider.OnCreateCommentThread(placed);
            var posted = await provider.CreateCommentThreadAsync(placed);
            await provider.CreateCommentAsync(posted.Guid, "Second", null);
            await provider.CreateCommentAsync(posted.Guid, "Third", null);
            // Once posted, the provider holds nothing under the placed thread's Guid, and the
            // thread is read back under the posted copy's Guid instead.
            Assert.Null(provider.GetCommentThread(placed.Guid));

            // A fresh provider reads only doc-1's threads; ignoreUserSettings keeps user filters
            // out, and the null document name shows that the match needs only the id and kind.
            var read = (CommentThreadGraphical)(await Provider().GetCommentThreads(new[] { new DocumentIdentity("doc-1", null, "SCH") }, ignoreUserSettings: true)).Single();
            Assert.Equal(posted.Guid, read.Guid);
            // The project's first thread gets the number "1".
            Assert.Equal("1", read.Number);
            // The thread's own text comes back as its first comment, ahead of the two replies when
            // ordered by creation time.
            Assert.Equal(new[] { "Check this net", "Second", "Third" }, read.Comments.OrderBy(c => c.CreatedAt).Select(c => c.Text));
            Assert.Equal((10, 40), (read.AreaLeft, read.AreaTop));
            var polyline = (PolylineDrawingItem)read.DrawingItems.Single();
            Assert.Equal(new[] { new Point(1, 2), new Point(3, 4) }, polyline.Vertices);
            // Colours are compared as ARGB values because System.Drawing.Color equality also
            // compares names, and a named Blue is not equal to a colour rebuilt from numbers.
            Assert.Equal(Color.Blue.ToArgb(), polyline.Color.ToArgb());
            // The screenshot is fetched through the URL that the read-back thread carries.
            Assert.Equal(new byte[] { 1, 2, 3 }, await provider.GetDesignScreenshotAsync(read.DesignScreenshotUrl));

            var reader = Provider();
            // With no document filter this lists all of the project's threads, which here is the
            // single one.
            var thread = (await reader.GetCommentThreads(ignoreUserSettings: true)).Single();
            await reader.DeleteCommentAsync(thread.Comments.Single(c => c.Text == "Second"));
            // The delete changes this provider's loaded thread at once, with no reload.
            Assert.Equal(2, thread.Comments.Count());
            // Yet another provider confirms that the delete reached the service.
            var again = (await Provider().GetCommentThreads(ignoreUserSettings: true)).Single();
            Assert.Equal(new[] { "Check this net", "Third" }, again.Comments.OrderBy(c => c.CreatedAt).Select(c => c.Text));
        }

        [Fact]
        public async Task PushNotificationUpdatesTheLoadedProject()
        {
            var provider = Provider();
            var posted = await provider.CreateCommentThreadAsync(PlaceThread("Open"));
            await provider.CreateCommentAsync(posted.Guid, "Reply", null);
            // Loads with force set, so GetCommentThread below finds the thread and its reply in
            // memory.
            await provider.GetCommentThreads(force: true);
            var reply = provider.GetCommentThread(posted.Guid).Comments.Single(c => c.Text == "Reply");

            // A comment-deleted push naming this project, thread and reply; the author and date
            // fields are sent but not checked.
            string message = "{\"Action\":\"CommentDeleted\",\"Data\":{\"ProjectGUID\":\"" + projectGuid + "\",\"ThreadGUID\":\"" + posted.Guid +
                "\",\"CommentGUID\":\"" + reply.Guid + "\",\"CommentAUTHOR\":\"u1\",\"CommentDATE\":\"12/13/2026 10:00:00\"}}";
            // The handler returns true, and the loaded thread loses the reply.
            Assert.True(pushHandler(message));
            Assert.Single(provider.GetCommentThread(posted.Guid).Comments);
            // The same message with a leading line break is still accepted, even though the reply
            // is already gone.
            Assert.True(pushHandler(Environment.NewLine + message));

            string deleted = "{\"Action\":\"CommentThreadDeleted\",\"Data\":{\"ProjectGUID\":\"" + projectGuid + "\",\"ThreadGUID\":\"" + posted.Guid +
                "\",\"ThreadDATE\":\"12/13/2026 10:00:00\",\"CommentAUTHOR\":\"u1\",\"CommentDATE\":\"12/13/2026 10:00:00\"}}";
            Assert.True(pushHandler(deleted));
            // A thread-deleted push removes the whole thread from the loaded project.
            Assert.Null(provider.GetCommentThread(posted.Guid));
            // A message in the entity-event shape that names the project but carries no task event
            // returns false.
            Assert.False(pushHandler("{\"EntityType\":\"Project\",\"Guid\":\"" + projectGuid + "\"}"));
        }

        [Fact]
        public async Task ExpiredSessionGivesNoThreadsWhileOtherServerErrorsReachTheCaller()
        {
            // The test's name calls this an expired session: loading returns an empty list rather
            // than throwing, and the provider still counts as loaded.
            var expired = Provider(sessionId: "");
            Assert.Empty(await expired.GetCommentThreads(force: true));
            Assert.True(expired.IsLoaded);

            var provider = Provider();
            // Other failures reach the caller; here an unknown thread id surfaces as
            // KeyNotFoundException.
            await Assert.ThrowsAsync<System.Collections.Generic.KeyNotFoundException>(() => provider.UpdateCommentThreadFromReposytoryAsync("no-such-thread"));
        }

        [Fact]
        public async Task UserSettingsAreSavedOnTheServerAndFilterThreads()
        {
            var provider = Provider();
            var open = await provider.CreateCommentThreadAsync(PlaceThread("Open"));
            var resolved = await provider.CreateCommentThreadAsync(PlaceThread("Resolved"));
            // Saving Status 0 marks the thread resolved, so the default filter drops it.
            resolved.Status = 0;
            await provider.UpdateCommentThreadStatusAsync(resolved);

            var reader = Provider();
            // A fresh provider with default settings lists only the open thread.
            Assert.Equal(new[] { open.Guid }, (await reader.GetCommentThreads()).Select(t => t.Guid));
            reader.CommentsUserSettings.UnresolvedOnly = false;

            var other = Provider();
            Assert.Equal(2, (await other.GetCommentThreads()).Count);
            // The provider built after the change already sees UnresolvedOnly off and lists both
            // threads, so the setting was stored on the service and not only in the first
            // provider.
            Assert.False(other.CommentsUserSettings.UnresolvedOnly);
        }
            [Fact]
        public async Task LegacySerializedDataBecomesAnAnchoredThreadWithBoldRedPolylines()
        {
            // Writes a thread straight through the service client, bypassing the provider. Its
            // placement is packed into Data as '|'-separated key=value pairs, and SerializedData
            // holds an anchor and one list of vertices.
            var server = new CommentsServiceClientSM("http://127.0.0.1/comments", "1.0");
            await server.CreateCommentThread("session-1", projectGuid, new DTONewCommentThread
            {
                Text = "Old markup",
                Data = "DocumentUniqueID=doc-1|SerializedData={\"Anchor\":\"U1\",\"Vertices\":[[{\"X\":1,\"Y\":5},{\"X\":4,\"Y\":2},{\"X\":3,\"Y\":1}]]}"
            });

            // Reading the thread through a provider converts that data: the anchor makes it a
            // net-link thread tied to U1 on doc-1, and the vertices become one bold red polyline.
            var thread = (CommentThreadGraphical)(await Provider().GetCommentThreads(ignoreUserSettings: true)).Single();
            Assert.Equal(TCommentThreadKind.ctkNetLink, thread.Kind);
            Assert.Equal("U1", thread.ObjectUniqueId);
            Assert.Equal("doc-1", thread.DocumentUniqueId);
            var polyline = (PolylineDrawingItem)thread.DrawingItems.Single();
            Assert.Equal(TDrawingLineSize.dlzBold, polyline.LineSize);
            Assert.Equal(Color.Red.ToArgb(), polyline.Color.ToArgb());
            // The expected edges are left 3, top 2, right 4 and bottom 1; top holds the larger y
            // value.
            Assert.Equal((3, 2, 4, 1), (thread.AreaLeft, thread.AreaTop, thread.AreaRight, thread.AreaBottom));
        }

        [Fact]
        public async Task TaskNotificationsAddGeneralTasksAndDropDeletedMessages()
        {
            var provider = Provider();
            // Threads are loaded first, so the task events have a loaded project to change.
            await provider.GetCommentThreads();
            string task = "{\"Guid\":\"task-1\",\"Name\":\"Order parts\",\"TaskNumber\":7,\"Status\":\"Completed\"}";
            // A ThreadAdded task event adds a general task, even though the handler returns false
            // for this message shape.
            Assert.False(pushHandler("{\"EntityType\":\"Project\",\"Guid\":\"" + projectGuid + "\",\"TaskEvent\":{\"Event\":\"ThreadAdded\",\"Task\":" + task + "}}"));
            var general = provider.GetCommentThread("task-1");
            Assert.True(general.IsGeneralTask);
            // The Completed status becomes 0, TaskNumber 7 becomes the number "7", and the task
            // name becomes the thread's only comment.
            Assert.Equal((0, "7", "Order parts"), (general.Status, general.Number, general.Comments.Single().Text));

            // Added locally, so the following delete event has a message to remove.
            general.AddComment(new Comment { Guid = "m-1", Text = "Ordered", ThreadId = "task-1" });
            // A ThreadMemberChanged event whose message event is ThreadMessageDeleted removes
            // message m-1 from the task.
            pushHandler("{\"EntityType\":\"Project\",\"Guid\":\"" + projectGuid + "\",\"TaskEvent\":{\"Guid\":\"task-1\",\"Event\":\"ThreadMemberChanged\",\"MessageEventType\":\"ThreadMessageDeleted\",\"Message\":{\"Guid\":\"m-1\"}}}");
            Assert.False(general.HasComment("m-1"));

            pushHandler("{\"EntityType\":\"Project\",\"Guid\":\"" + projectGuid + "\",\"TaskEvent\":{\"Event\":\"ThreadAdded\",\"Task\":{\"Guid\":\"task-2\",\"ThreadGuid\":\"thread-9\"}}}");
            // A task that carries a ThreadGuid is not added as a general task under its own Guid.
            Assert.Null(provider.GetCommentThread("task-2"));
        }

        [Fact]
        public void AUserKeyFindsTheStoredKeyItSharesOneIdWithInAnyCase()
        {
            var users = new System.Collections.Generic.Dictionary<UserIDKey, string> { [new UserIDKey("GUID-1", "T-1", "a@example.com")] = "Ann" };

            // The stored key has three ids, and a key built from only the first id, in lower case,
            // still finds it. Equality and hashing must therefore agree on a single shared id and
            // ignore case.
            Assert.Equal("Ann", users[new UserIDKey("guid-1")]);
        }
    }
}
