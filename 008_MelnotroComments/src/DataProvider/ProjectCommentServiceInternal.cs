/*
 * Holds one project's threads in a concurrent dictionary keyed by thread Guid and keeps them in
 * step with the comments service. Each *Async member first sends its change to the repository, or
 * to the general-task service for general tasks. It then applies the change locally through the
 * matching On* member, and notifications from elsewhere enter through those same On* members. The
 * repository is created lazily once the project settings yield a service URL. Offline projects,
 * and projects with no URL, keep their changes only in memory.
 */
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Events;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.DataProvider.Serialization;
using Melnotro.Comments.Utils;
using Melnotro.Sdk.DxpAppServer.Contracts.Comments.DTO;
using Melnotro.Sdk.DxpAppServer.Contracts.LwTasks;
using Autofac;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Melnotro.Comments.DataProvider
{
    /// <summary>
    /// One project's threads: loaded from the comments service, kept in memory, changed through the
    /// repository (the *Async members) or by notifications (the On* members), with a change event
    /// for every change.
    /// </summary>
    internal class ProjectCommentServiceInternal : IProjectCommentServiceInternal
    {
        private readonly IProjectInfo project;
        private readonly IProjectSettings settings;
        private readonly IUserConnectionsProvider connectionsProvider;
        private readonly IComponentContext componentContext;
        /// <summary>
        /// Keyed by thread Guid. Placed threads (IsNew) sit here beside posted ones until posting
        /// or a reload replaces them.
        /// </summary>
        private readonly ConcurrentDictionary<string, CommentThread> threads = new ConcurrentDictionary<string, CommentThread>();
        /// <summary>
        /// Filled by the Repository property once a URL is known; it stays null until then.
        /// </summary>
        private ICommentRepository repository;
        /// <summary>
        /// Compared by reference in the setter and in OnDeleteCommentThread, never by value.
        /// </summary>
        private CommentThread selectedThread;
        /// <summary>
        /// Used only by Filter for the current-document check; it is null until SetActiveDocument
        /// runs.
        /// </summary>
        private IDocumentInfo activeDocument;

        public event EventHandler<NotifyThreadChangedEventArgs> ThreadChanged;
        public event EventHandler<SelectedThreadArgs> SelectedThreadChanged;
        public event EventHandler<FilterChangedEventArgs> FilterChanged;
        public event EventHandler<DocumentRemovedEventArgs> DocumentRemoved;

        public ProjectCommentServiceInternal(IProjectInfo project, IProjectSettings settings,
            IUserConnectionsProvider connectionsProvider, IComponentContext componentContext)
        {
            this.project = project;
            this.settings = settings;
            this.connectionsProvider = connectionsProvider;
            this.componentContext = componentContext;
            // The general-task service gets the same dependencies, so it talks to the same project
            // and connections.
            LwTasksService = new ProjectLwTaskServiceInternal(project, settings, connectionsProvider, componentContext);
            // CommentsUserSettings is already built by its initializer, which runs before this
            // body. Each changed setting then reaches OnUserSettingChanged.
            CommentsUserSettings.UserSettingChanged += OnUserSettingChanged;
        }

        public IProjectInfo ProjectInfo => project;

        public bool IsLoaded { get; private set; }

        public bool IsComments20FeatureSupported => connectionsProvider.IsCommentsFeatureSupported;

        public bool IsInvitationFeatureSupported => connectionsProvider.IsInvitationFeatureSupported;

        public UserSettings CommentsUserSettings { get; } = new UserSettings();

        public bool ShowCommentsOnDocument => CommentsUserSettings.ShowCommentsOnDocument;

        public int TotalThreadsCount => threads.Count;

        /// <summary>
        /// Placed threads are left out, so this count never exceeds TotalThreadsCount.
        /// </summary>
        public int PostedThreadsCount => threads.Values.Count(t => !t.IsNew);

        public IProjectLwTaskServiceInternal LwTasksService { get; }

        /// <summary>
        /// Null while no comments service URL is known for the project.
        /// </summary>
        private ICommentRepository Repository
        {
            get
            {
                if (repository == null)
                {
                    // The URL is read again on every access until a non-empty one appears, so a
                    // URL that becomes known later is still picked up.
                    var url = settings.GetCommentServiceUrl(project);
                    if (!string.IsNullOrEmpty(url))
                    {
                        // The URL goes to the container as the first constructor argument of the
                        // resolved repository.
                        repository = componentContext.Resolve<ICommentRepository>(new PositionalParameter(0, url));
                    }
                }

                return repository;
            }
        }

        /// <summary>
        /// Read from the settings on every use, not cached.
        /// </summary>
        private string SessionId => settings.GetSessionId(project);

        public CommentThread SelectedThread
        {
            get => selectedThread;
            set
            {
                // Assigning the same instance again raises nothing. A different but equal thread
                // still raises the event.
                if (!ReferenceEquals(selectedThread, value))
                {
                    selectedThread = value;
                    SelectedThreadChanged?.Invoke(this, new SelectedThreadArgs(value));
                }
            }
        }

        /// <summary>
        /// Loads on first use or when force is set. It then keeps threads tied to any filtered
        /// document (a null filter means all documents) and, unless ignoreUserSettings is set,
        /// those that pass Filter. Example: with a filter of two documents, a thread is kept if
        /// RelatesTo is true for either one.
        /// </summary>
        public async Task<ICollection<CommentThread>> GetCommentThreads(IEnumerable<DocumentIdentity> documentFilter = null,
            bool force = false, bool ignoreUserSettings = false)
        {
            if (!IsLoaded || force)
            {
                await LoadAsync();
            }

            // Materialised once so that the Any check for each thread does not enumerate the
            // caller's sequence again.
            var documents = documentFilter?.ToArray();
            return threads.Values
                .Where(t => documents == null || documents.Any(t.RelatesTo))
                .Where(t => ignoreUserSettings || Filter(t))
                .ToList();
        }

        /// <summary>
        /// Replaces the local threads with the server's, the general tasks and the user's settings.
        /// Offline projects have no server copy and keep what they hold.
        /// </summary>
        private async Task LoadAsync()
        {
            // Read once so that every call below uses the same repository instance.
            var repo = Repository;
            if (repo == null || project.IsOffline)
            {
                // Marked loaded anyway, so GetCommentThreads does not try again on every call.
                IsLoaded = true;
                return;
            }

            var dtoThreads = await repo.GetCommentThreadsAsync(SessionId, project.ManagedProjectGUID);
            var loaded = dtoThreads.Select(CommentsFactory.CreateThread).ToList();
            // General tasks join the same list as comment threads, so they share the dictionary
            // and the filter. A null task list adds nothing.
            if (connectionsProvider.IsGeneralTasksFeatureAvailable)
            {
                var tasks = await LwTasksService.GetGeneralTasksAsync();
                loaded.AddRange(tasks?.Select(CommentsFactory.CreateThread) ?? Enumerable.Empty<CommentThread>());
            }

            // Settings are applied before the reset event below, so listeners that filter on it
            // already see them.
            UserSettingsHelper.ApplyUserSettings(CommentsUserSettings,
                await repo.GetUserSettingsAsync(SessionId, project.ManagedProjectGUID));

            // Threads placed but not yet posted stay.
            foreach (var posted in threads.Values.Where(t => !t.IsNew).ToList())
            {
                // Only posted threads are removed. A thread deleted on the server therefore
                // disappears here, while placed ones survive.
                threads.TryRemove(posted.Guid, out _);
            }

            foreach (var thread in loaded)
            {
                // Indexer assignment overwrites, so a server thread replaces any local one that
                // has the same Guid.
                threads[thread.Guid] = thread;
            }

            IsLoaded = true;
            // One reset event covers the whole reload instead of one event per thread.
            RaiseThreadChanged(NotifyThreadChangedEventArgs.CreateResetChanged());
        }

        public CommentThread GetCommentThread(string threadId)
        {
            // A null id and an unknown id both give null rather than an exception.
            return threadId != null && threads.TryGetValue(threadId, out var thread) ? thread : null;
        }

        public void Reset()
        {
            // Unlike Invalidate, this empties the dictionary and clears the selection. The
            // selection change raises SelectedThreadChanged before the reset event.
            threads.Clear();
            IsLoaded = false;
            SelectedThread = null;
            RaiseThreadChanged(NotifyThreadChangedEventArgs.CreateResetChanged());
        }

        public void Invalidate()
        {
            // Threads stay in memory; only the next GetCommentThreads call reloads them.
            IsLoaded = false;
            RaiseThreadChanged(new NotifyThreadChangedEventArgs(NotifyThreadChangedAction.Invalidate));
        }

        public void OnAddDocumentToProject(DocumentIdentity document)
        {
            // Threads already tied to the re-added document are announced as updated so that views
            // can show them again. With no such threads, nothing is raised.
            var related = threads.Values.Where(t => t.RelatesTo(document)).ToArray();
            if (related.Any())
            {
                RaiseThreadChanged(NotifyThreadChangedEventArgs.CreateUpdateChanged(related, related));
            }
        }

        public void OnRemoveDocumentFromProject(DocumentIdentity? document = null, string documentName = null)
        {
            // An explicit name wins over the identity's name, and with both null the event carries
            // a null name. No threads are removed here.
            DocumentRemoved?.Invoke(this, new DocumentRemovedEventArgs(documentName ?? document?.DocumentName, project.ManagedProjectGUID));
        }

        /// <summary>
        /// Posts a placed thread. An offline project keeps it locally as posted.
        /// </summary>
        public async Task<CommentThread> CreateCommentThreadAsync(CommentThread thread)
        {
            // Without a server, the placed thread is only flagged as posted. It then goes through
            // the update path, which adds it if it is not held.
            if (project.IsOffline || Repository == null)
            {
                thread.IsNew = false;
                OnUpdateCommentThread(thread);
                return thread;
            }

            var created = await Repository.CreateCommentThreadAsync(SessionId, project.ManagedProjectGUID,
                CommentsFactory.CreateDtoCommentThread(thread));
            if (created == null)
            {
                // A failed post leaves the placed thread in the dictionary, still marked IsNew.
                return null;
            }

            var posted = CommentsFactory.CreateThread(created);
            // The placed copy is removed by its own Guid before the server's copy is added. No
            // duplicate remains even if the server returns a different Guid. Listeners see a
            // remove event, then an add event.
            if (threads.TryRemove(thread.Guid, out var placed))
            {
                RaiseThreadChanged(NotifyThreadChangedEventArgs.CreateRemoveChanged(new[] { placed }));
            }

            OnCreateCommentThread(posted);
            return posted;
        }

        /// <summary>
        /// All five fields are sent as whole-field replace operations. The data, drawing and
        /// properties values come from the DTO conversion rather than from the thread directly.
        /// </summary>
        public async Task UpdateCommentThreadAsync(CommentThread thread)
        {
            var dto = CommentsFactory.CreateDtoCommentThread(thread);
            var patch = new DTOJsonPatchDocument();
            patch.ReplaceProperty("/status", thread.Status);
            patch.ReplaceProperty("/assignedTo", thread.AssignedTo);
            patch.ReplaceProperty("/data", dto.Data);
            patch.ReplaceProperty("/drawing", dto.Drawing);
            patch.ReplaceProperty("/properties", dto.Properties);
            await PatchThreadAsync(thread, patch);
        }

        /// <summary>
        /// Only the status is sent; the server's other fields are left as they are.
        /// </summary>
        public async Task UpdateCommentThreadStatusAsync(CommentThread thread)
        {
            var patch = new DTOJsonPatchDocument();
            patch.ReplaceProperty("/status", thread.Status);
            await PatchThreadAsync(thread, patch);
        }

        private async Task PatchThreadAsync(CommentThread thread, DTOJsonPatchDocument patch)
        {
            // Offline, or without a repository, the patch is dropped and only the local update
            // runs. If the server call throws, the local copy is not touched.
            if (!project.IsOffline && Repository != null)
            {
                await Repository.UpdateCommentThreadAsync(SessionId, project.ManagedProjectGUID, thread.Guid, patch);
            }

            OnUpdateCommentThread(thread);
        }

        public async Task DeleteCommentThreadAsync(CommentThread thread)
        {
            // General tasks go to the task service even when the project is offline.
            if (thread.IsGeneralTask)
            {
                await LwTasksService.DeleteGeneralTaskAsync(thread.Guid);
            }
            else if (!thread.IsNew && !project.IsOffline && Repository != null)
            {
                await Repository.DeleteCommentThreadAsync(SessionId, project.ManagedProjectGUID, thread.Guid);
            }

            // Runs whichever branch was taken, so the thread also leaves memory when nothing was
            // sent.
            OnDeleteCommentThread(thread);
        }

        public async Task CreateCommentAsync(string threadGuid, string commentText, IEnumerable<Mention> mentions)
        {
            var thread = GetCommentThread(threadGuid);
            // An unknown thread does not count as a general task and falls through to the
            // repository.
            if (thread?.IsGeneralTask == true)
            {
                await LwTasksService.AddCommentMessageToTaskAsync(threadGuid, commentText, mentions);
                return;
            }

            // Without a repository the comment is dropped; it is not kept locally either.
            if (Repository == null)
            {
                return;
            }

            var dto = await Repository.AddCommentAsync(SessionId, project.ManagedProjectGUID, threadGuid, commentText,
                mentions?.Select(CommentsFactory.CreateMentionOperation).ToArray());
            // The comment is added locally only when the server returned it and the thread is held
            // here.
            if (dto != null && thread != null)
            {
                OnCreateComment(thread, CommentsFactory.CreateComment(dto, threadGuid));
            }
        }

        public async Task UpdateCommentAsync(Comment comment, IEnumerable<Mention> mentions)
        {
            var thread = GetCommentThread(comment.ThreadId);
            if (thread?.IsGeneralTask == true)
            {
                await LwTasksService.UpdateTaskCommentMessageAsync(comment.ThreadId, comment.Guid, comment.Text, mentions);
            }
            else if (Repository != null)
            {
                await Repository.UpdateCommentAsync(SessionId, project.ManagedProjectGUID, comment.ThreadId, comment.Guid,
                    comment.Text, mentions?.Select(CommentsFactory.CreateMentionOperation).ToArray());
            }

            // Unlike creation, the local copy changes even without a repository, using the
            // caller's comment exactly as given.
            if (thread != null)
            {
                thread.UpdateComment(comment);
                RaiseThreadUpdated(thread);
            }
        }

        public async Task DeleteCommentAsync(Comment comment)
        {
            var thread = GetCommentThread(comment.ThreadId);
            if (thread?.IsGeneralTask == true)
            {
                await LwTasksService.DeleteTaskCommentMessageAsync(comment.ThreadId, comment.Guid);
            }
            else if (Repository != null)
            {
                await Repository.DeleteCommentAsync(SessionId, project.ManagedProjectGUID, comment.ThreadId, comment.Guid);
            }

            // Local removal happens whether or not a server call was made.
            OnDeleteComment(comment.ThreadId, comment.Guid);
        }

        public void OnCreateCommentThread(CommentThread thread)
        {
            // Indexer assignment makes this an add-or-replace. A held thread with the same Guid is
            // replaced, yet listeners still receive an add event.
            threads[thread.Guid] = thread;
            RaiseThreadChanged(NotifyThreadChangedEventArgs.CreateAddChanged(new[] { thread }));
        }

        /// <summary>
        /// Merges the change into the held instance instead of swapping it, so references held by
        /// views and by SelectedThread stay valid. A thread that is not held yet is added instead.
        /// </summary>
        public void OnUpdateCommentThread(CommentThread changedThread)
        {
            var thread = GetCommentThread(changedThread.Guid);
            if (thread == null)
            {
                OnCreateCommentThread(changedThread);
                return;
            }

            if (!ReferenceEquals(thread, changedThread))
            {
                thread.CopyFrom(changedThread);
                // Comments are merged after the fields are copied.
                thread.AddRangeComments(changedThread.Comments);
            }

            RaiseThreadUpdated(thread);
        }

        public void OnReleaseCommentThreadActiveDialogLock(string threadID)
        {
            var thread = GetCommentThread(threadID);
            if (thread != null)
            {
                // Only the dialog-lock flag is cleared; unknown ids are ignored.
                thread.IsLockedByActiveDialog = false;
                RaiseThreadUpdated(thread);
            }
        }

        public void OnDeleteCommentThread(CommentThread deletedThread)
        {
            // Removal goes by Guid, so a new instance built from a notification still removes the
            // held one, as DeleteGeneralTaskThread relies on. The event carries the held instance.
            if (threads.TryRemove(deletedThread.Guid, out var removed))
            {
                if (ReferenceEquals(SelectedThread, removed))
                {
                    // The selection is cleared first, so SelectedThreadChanged fires before the
                    // remove event.
                    SelectedThread = null;
                }

                RaiseThreadChanged(NotifyThreadChangedEventArgs.CreateRemoveChanged(new[] { removed }));
            }
        }

        public void OnCreateComment(CommentThread thread, Comment newComment)
        {
            // Falls back to the caller's thread when it is not held. The comment then lands on an
            // instance outside the dictionary, but an update is still raised.
            var local = GetCommentThread(thread.Guid) ?? thread;
            local.AddComment(newComment);
            RaiseThreadUpdated(local);
        }

        public void OnDeleteComment(string threadGuid, string commentGuid)
        {
            var thread = GetCommentThread(threadGuid);
            if (thread != null)
            {
                thread.RemoveComment(commentGuid);
                RaiseThreadUpdated(thread);
            }
        }

        /// <summary>
        /// A comment on a thread this project does not hold yet brings the whole thread.
        /// </summary>
        public async Task AddCommentFromRepositoryAsync(string threadGuid, string commentGuid)
        {
            var thread = GetCommentThread(threadGuid);
            if (thread == null)
            {
                // Goes through the full thread fetch, so the new comment arrives as part of the
                // fetched thread.
                await UpdateCommentThreadFromReposytoryAsync(threadGuid);
                return;
            }

            var dto = await Repository.GetCommentAsync(SessionId, project.ManagedProjectGUID, threadGuid, commentGuid);
            if (dto != null)
            {
                OnCreateComment(thread, CommentsFactory.CreateComment(dto, threadGuid));
            }
        }

        public async Task UpdateCommentFromRepositoryAsync(string threadGuid, string commentGuid)
        {
            var thread = GetCommentThread(threadGuid);
            // The server is asked even when the thread is not held; the result is used only when
            // both the thread and the comment exist.
            var dto = await Repository.GetCommentAsync(SessionId, project.ManagedProjectGUID, threadGuid, commentGuid);
            if (thread != null && dto != null)
            {
                thread.UpdateComment(CommentsFactory.CreateComment(dto, threadGuid));
                RaiseThreadUpdated(thread);
            }
        }

        public async Task UpdateCommentThreadFromReposytoryAsync(string threadGuid)
        {
            var dto = await Repository.GetCommentThreadAsync(SessionId, project.ManagedProjectGUID, threadGuid);
            if (dto != null)
            {
                // Goes through OnUpdateCommentThread, so the fetched thread is merged into a held
                // one or added as new.
                OnUpdateCommentThread(CommentsFactory.CreateThread(dto));
            }
        }

        /// <summary>
        /// The authors, assignees and commenters of every thread, each once.
        /// </summary>
        public IEnumerable<string> GetUserIDs()
        {
            // Collects each thread's author, its assignee and every comment author, drops null and
            // empty ids, and removes duplicates. Example: two threads by A, one of them assigned
            // to B, with comments by A and C, give A, B and C.
            return threads.Values
                .SelectMany(t => new[] { t.CreatedBy, t.AssignedTo }.Concat(t.Comments.Select(c => c.CreatedByGuid)))
                .Where(id => !string.IsNullOrEmpty(id))
                .Distinct()
                .ToList();
        }

        public void SetActiveDocument(IDocumentInfo document)
        {
            activeDocument = document;
            // The filter change is announced only when the filter depends on the active document.
            if (CommentsUserSettings.CurrentDocumentOnly)
            {
                FilterChanged?.Invoke(this, new FilterChangedEventArgs(CommentsUserSettings, UserSettingsNames.CurrentDocumentOnly));
            }
        }

        public async Task<byte[]> GetDesignScreenshotAsync(string screenshotUrl)
        {
            // Gives null when there is no repository.
            return Repository == null ? null : await Repository.GetDesignScreenshotAsync(screenshotUrl);
        }

        /// <summary>
        /// Applies the user's filter: only open threads, only the user's or one author's threads,
        /// only the active document's, only tasks. A disabled filter lets every thread through.
        /// </summary>
        public bool Filter(CommentThread thread)
        {
            var filter = CommentsUserSettings;
            if (!filter.IsFilterEnabled)
            {
                return true;
            }

            // Threads with Status 0 are dropped when only unresolved threads are wanted.
            if (filter.UnresolvedOnly && thread.Status == 0)
            {
                return false;
            }

            // A null list of logged-in ids counts as empty, so with the "my" filter every thread
            // is then dropped.
            if (filter.UserFrom == UsersFilter.my && !(connectionsProvider.GetLoggedInUserIDs() ?? new string[0]).Contains(thread.CreatedBy))
            {
                return false;
            }

            if (filter.UserFrom == UsersFilter.from && thread.CreatedBy != filter.UserFromID)
            {
                return false;
            }

            // General tasks always pass the current-document check.
            if (filter.CurrentDocumentOnly && !thread.IsGeneralTask && !thread.RelatesTo(activeDocument))
            {
                return false;
            }

            // With TasksOnly set, a thread passes only if it is a general task or has an LwTaskId.
            return !filter.TasksOnly || thread.IsGeneralTask || !string.IsNullOrEmpty(thread.LwTaskId);
        }

        public string GetCommentThreadLink(string selectedThreadID)
        {
            return settings.GetCommentThreadLink(project, selectedThreadID);
        }

        /// <summary>
        /// The project is now managed under managedProjectGuid: its local threads are posted there.
        /// </summary>
        public void ProceedOfflineComments(string managedProjectGuid)
        {
            // Only graphical threads are posted; all other threads stay local.
            var offline = threads.Values.OfType<CommentThreadGraphical>().ToList();
            var repo = Repository;
            if (repo == null || !offline.Any())
            {
                return;
            }

            // The session id is read before the background work starts, so the whole batch uses
            // one session.
            var sessionId = SessionId;
            // Runs on the thread pool and is not awaited. The method returns before any thread is
            // posted, and the dictionary is never updated with the server's copies.
            Task.Run(async () =>
            {
                foreach (var thread in offline)
                {
                    // The local thread is pointed at the managed project before its DTO is built.
                    thread.EntityId = managedProjectGuid;
                    var created = await repo.CreateCommentThreadAsync(sessionId, managedProjectGuid, CommentsFactory.CreateDtoCommentThread(thread));
                    if (created == null)
                    {
                        // A thread the server did not create is skipped along with its comments,
                        // and the loop goes on with the next thread.
                        continue;
                    }

                    // The first comment is not posted separately. The remaining comments are
                    // posted in order to the server thread's Guid, without mentions.
                    foreach (var comment in thread.Comments.Skip(1))
                    {
                        await repo.AddCommentAsync(sessionId, managedProjectGuid, created.Guid, comment.Text, null);
                    }
                }
            });
        }

        /// <summary>
        /// Moves the threads of a document that left the project onto the document that replaced it.
        /// </summary>
        public async Task RestoreDetachedCommentsAsync(DocumentIdentity oldDocument, DocumentIdentity newDocument)
        {
            // A snapshot is taken first. Each thread is then moved to the new document and patched
            // one after another, so an exception stops the threads that remain.
            foreach (var thread in threads.Values.Where(t => t.RelatesTo(oldDocument)).ToList())
            {
                thread.Document = newDocument;
                await UpdateCommentThreadAsync(thread);
            }
        }

        /// <summary>
        /// Threads built from task-service models pass through the same On* paths as comment
        /// threads and raise the same events.
        /// </summary>
        public void AddGeneralTaskThread(LwTaskModel task)
        {
            OnCreateCommentThread(CommentsFactory.CreateThread(task));
        }

        public void UpdateGeneralTaskThread(LwTaskModel task)
        {
            OnUpdateCommentThread(CommentsFactory.CreateThread(task));
        }

        public void DeleteGeneralTaskThread(LwTaskModel task)
        {
            OnDeleteCommentThread(CommentsFactory.CreateThread(task));
        }

        public void UpdateGeneralTaskCommentMessage(string taskGuid, LwTaskMessageModel message)
        {
            // An update for a task that is not held is ignored.
            var thread = GetCommentThread(taskGuid);
            if (thread != null)
            {
                thread.UpdateComment(CommentsFactory.CreateComment(message, taskGuid));
                RaiseThreadUpdated(thread);
            }
        }

        /// <summary>
        /// A changed setting is saved on the server and, as a filter, announced.
        /// </summary>
        private void OnUserSettingChanged(object sender, UserSettingChangedEventArgs args)
        {
            // A setting with no server form (a null DTO) is only announced, never saved.
            var dto = UserSettingsHelper.GetUserSettingDto(args.SettingName, args.Value);
            // Saved only when the setting asks for it, a repository exists and the project is
            // online.
            if (args.SaveOnServer && dto != null && Repository != null && !project.IsOffline)
            {
                Repository.UpdateUserSetting(SessionId, project.ManagedProjectGUID, new[] { dto });
            }

            // FilterChanged fires for every setting change, whether it was saved or not.
            FilterChanged?.Invoke(this, new FilterChangedEventArgs(CommentsUserSettings, args.SettingName));
        }

        private void RaiseThreadUpdated(CommentThread thread)
        {
            // An update carries the same thread as both the old item and the new item.
            RaiseThreadChanged(NotifyThreadChangedEventArgs.CreateUpdateChanged(new[] { thread }, new[] { thread }));
        }

        private void RaiseThreadChanged(NotifyThreadChangedEventArgs args)
        {
            ThreadChanged?.Invoke(this, args);
        }
    }
}
