/*
 * Four entry points feed this processor. UpdateLocalProjectStates and CloseProjects send the
 * user's own project usage. HandleProjectPushNotification and LoadStates ask for current server
 * states. Each one reads or updates the stores under sync, builds its request there, and only then
 * enqueues the server call. Every answer goes through ApplyRemoteStates, which merges it under the
 * lock, loads the named users, and raises events after the lock is released. Dispose waits for the
 * queue before cancelling user loading, so it should come last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Dxp.Edms.InUseManager.Interfaces;
using Melnotro.Dxp.Edms.InUseManager.Model;
using Melnotro.Sdk.DxpAppServer.Contracts.InUseService;

namespace Melnotro.Dxp.Edms.InUseManager.Services
{
    /// <summary>
    /// Keeps the local and remote states of the open managed projects. Local changes are sent to
    /// the in-use service and its answers, like pushed updates, are merged into the remote states;
    /// what changed is raised as events. Server calls run one after another on a background
    /// task, so the events come off the UI thread.
    /// </summary>
    public sealed class InUseProcessor : IInUseProcessor
    {
        private readonly InUseRestClient restClient;
        private readonly UsersService usersService;
        private readonly string currentUserGuid;
        private readonly Logger log = new Logger();
        /// <summary>
        /// This lock guards both state stores and the queue field. No event is ever raised while it
        /// is held.
        /// </summary>
        private readonly object sync = new object();
        /// <summary>
        /// Both stores are keyed by ProjectGuid. Looking up an unknown guid yields null, which
        /// every caller checks for.
        /// </summary>
        private readonly ProjectStateStore<LocalProjectState> localStates = new ProjectStateStore<LocalProjectState>(s => s.ProjectGuid);
        private readonly ProjectStateStore<RemoteProjectState> remoteStates = new ProjectStateStore<RemoteProjectState>(s => s.ProjectGuid);
        /// <summary>
        /// Only the loading of users watches this token, and only Dispose cancels it.
        /// </summary>
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        /// <summary>
        /// The queue starts as an already completed task; each Enqueue chains onto the current
        /// tail.
        /// </summary>
        private Task queue = Task.FromResult(0);

        public InUseProcessor(InUseRestClient restClient, UsersService usersService, string currentUserGuid)
        {
            this.restClient = restClient;
            this.usersService = usersService;
            this.currentUserGuid = currentUserGuid;
        }

        public event EventHandler<DocumentEventArgs> DocumentUsersChanged;
        public event EventHandler<DocumentEventArgs> ConflictEditorAppeared;
        public event EventHandler<ProjectEventArgs> ProjectVcsRevisionChanged;
        public event EventHandler<ProjectEventArgs> LocalProjectAdded;
        public event EventHandler<ProjectEventArgs> LocalProjectRemoved;

        public Tuple<LocalDocumentState, RemoteDocumentState> GetLocalAndRemoteDocumentState(string projectGuid, string documentRelativePath)
        {
            lock (sync)
            {
                // Local documents match on OriginalRelativePath and remote ones on RelativePath.
                // Either side of the pair may be null.
                var local = localStates[projectGuid]?.DocumentStates.FirstOrDefault(d => d.OriginalRelativePath == documentRelativePath);
                var remote = remoteStates[projectGuid]?.DocumentStates.FirstOrDefault(d => d.RelativePath == documentRelativePath);
                return Tuple.Create(local, remote);
            }
        }

        public Tuple<LocalDocumentState, RemoteDocumentState> GetLocalAndRemoteDocumentState(string projectDocumentFullPath)
        {
            lock (sync)
            {
                foreach (var project in localStates)
                {
                    // The path match ignores case, and the first local project holding the path
                    // wins.
                    var local = project.DocumentStates.FirstOrDefault(d => string.Equals(d.FullPath, projectDocumentFullPath, StringComparison.OrdinalIgnoreCase));
                    if (local != null)
                    {
                        // The remote document is found through the local document's original
                        // relative path.
                        var remote = remoteStates[project.ProjectGuid]?.DocumentStates.FirstOrDefault(d => d.RelativePath == local.OriginalRelativePath);
                        return Tuple.Create(local, remote);
                    }
                }
                return Tuple.Create<LocalDocumentState, RemoteDocumentState>(null, null);
            }
        }

        public Tuple<LocalProjectState, RemoteProjectState> GetLocalAndRemoteProjectStates(string projectGuid)
        {
            lock (sync)
            {
                return Tuple.Create(localStates[projectGuid], remoteStates[projectGuid]);
            }
        }

        public List<LocalProjectState> GetLocalProjectStates()
        {
            lock (sync)
            {
                // Returns a copy of the list so callers can enumerate it outside the lock. The
                // state objects themselves are still shared.
                return localStates.ToList();
            }
        }

        /// <summary>
        /// Stores the new local states and sends what changed since the stored ones.
        /// </summary>
        public void UpdateLocalProjectStates(IEnumerable<LocalProjectState> localProjectStates)
        {
            var usages = new List<ProjectUsage>();
            var added = new List<string>();
            lock (sync)
            {
                // Null states and states without a ProjectGuid are skipped.
                foreach (var newState in localProjectStates.Where(s => s != null && !string.IsNullOrEmpty(s.ProjectGuid)))
                {
                    var oldState = localStates[newState.ProjectGuid];
                    // The difference must be computed before AddOrUpdate replaces the old state it
                    // compares against.
                    var usage = DtoConverter.LocalProjectStateChangesToDto(oldState, newState, out var details);
                    localStates.AddOrUpdate(newState);
                    if (oldState == null)
                    {
                        added.Add(newState.ProjectGuid);
                    }
                    if (!string.IsNullOrEmpty(details))
                    {
                        log.Debug(details);
                    }
                    // Every project gets a usage entry, even an unchanged one. SendUserState
                    // decides from IsEmpty whether anything is actually sent.
                    usages.Add(usage);
                }
            }

            // Added-project events run on the caller's thread, before the request is sent.
            added.ForEach(guid => LocalProjectAdded?.Invoke(this, new ProjectEventArgs(guid)));
            Enqueue(() => SendUserState(new SetUserStateRequest { Projects = usages }));
        }

        /// <summary>
        /// Tells the server the projects are closed and forgets their states.
        /// </summary>
        public void CloseProjects(IEnumerable<string> closedProjectGuids, bool runSynchronously = false)
        {
            var usages = new List<ProjectUsage>();
            var removed = new List<string>();
            lock (sync)
            {
                foreach (var projectGuid in closedProjectGuids)
                {
                    var oldState = localStates[projectGuid];
                    if (oldState == null)
                    {
                        continue;
                    }
                    // Passing a null new state describes the project as closed.
                    usages.Add(DtoConverter.LocalProjectStateChangesToDto(oldState, null, out var details));
                    log.Debug(details);
                    localStates.Remove(projectGuid);
                    // The remote state is dropped as well, and ApplyRemoteStates discards later
                    // answers for a project that is no longer open locally.
                    remoteStates.Remove(projectGuid);
                    removed.Add(projectGuid);
                }
            }

            removed.ForEach(guid => LocalProjectRemoved?.Invoke(this, new ProjectEventArgs(guid)));
            var task = Enqueue(() => SendUserState(new SetUserStateRequest { Projects = usages }));
            if (runSynchronously)
            {
                // The wait covers this request and every request queued before it. Enqueue has
                // already caught and logged any failure, so Wait does not throw for a failed call.
                task.Wait();
            }
        }

        /// <summary>
        /// A pushed message updates a locally open project whose known version differs.
        /// </summary>
        public void HandleProjectPushNotification(ProjectWsMessage projectWsMessage)
        {
            StatesRequest request;
            lock (sync)
            {
                var local = localStates[projectWsMessage.ProjectGuid];
                var remote = remoteStates[projectWsMessage.ProjectGuid];
                // Nothing is done when the project is not open locally, or when the pushed version
                // equals the known one. With a known version of 12, a message with version 12 is
                // ignored and version 13 is requested. A missing remote state or pushed version
                // always leads to a request.
                if (local == null || (remote != null && projectWsMessage.Version != null && remote.Version == projectWsMessage.Version))
                {
                    return;
                }
                // The remote state may be null here, for example when no answer has arrived for
                // this project yet.
                request = new StatesRequest { Projects = new List<ProjectStateRequest> { DtoConverter.CreateUpdateProjectStateRequest(remote, local) } };
            }
            Enqueue(() => RequestStates(request));
        }

        /// <summary>
        /// Asks for the states of every locally open project.
        /// </summary>
        public void LoadStates()
        {
            StatesRequest request;
            lock (sync)
            {
                request = new StatesRequest
                {
                    Projects = localStates.Select(l => DtoConverter.CreateUpdateProjectStateRequest(remoteStates[l.ProjectGuid], l)).ToList()
                };
            }
            Enqueue(() => RequestStates(request));
        }

        private Task Enqueue(Action action)
        {
            lock (sync)
            {
                // The continuation runs whether the previous task succeeded or not. Because the
                // action's exceptions are caught here, the chain never faults and later calls
                // still run. Holding the lock keeps two callers from continuing from the same
                // tail.
                queue = queue.ContinueWith(_ =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception exc)
                    {
                        log.Error(exc, "In-use service request failed.");
                    }
                }, TaskScheduler.Default);
                return queue;
            }
        }

        private void SendUserState(SetUserStateRequest request)
        {
            if (request.IsEmpty())
            {
                return;
            }
            var response = restClient.SetUserState(request);
            // The answer is applied when the request needs a reply, or when the server returned
            // something anyway.
            if (request.RequiresNonEmptyResponse() || !response.IsEmpty())
            {
                ApplyRemoteStates(response);
            }
        }

        private void RequestStates(StatesRequest request)
        {
            // When no project is open, nothing is sent.
            if (request.Projects == null || request.Projects.Count == 0)
            {
                return;
            }
            ApplyRemoteStates(restClient.GetStates(request));
        }

        /// <summary>
        /// Merges the server's states into the known ones, loads the users they name, then raises
        /// an event for each change. States of projects no longer open locally are dropped.
        /// </summary>
        private void ApplyRemoteStates(StatesResponse response)
        {
            if (response.IsEmpty())
            {
                return;
            }

            var reports = new List<RemoteProjectStateChangeReport>();
            var userGuids = new HashSet<string>();
            lock (sync)
            {
                // The project name for each update comes from its local state, so a project that
                // is not open gets a null name.
                var updates = DtoConverter.DtoToRemoteProjectStates(response.Projects, guid => localStates[guid]?.ProjectName);
                // A project closed between enqueueing the request and receiving the answer is
                // skipped here.
                foreach (var update in updates.Where(u => localStates[u.ProjectGuid] != null))
                {
                    // The detector takes the old remote state, which may be null, and returns the
                    // merged state and a change report. The merged state then replaces the old
                    // one.
                    var result = RemoteProjectStateChangeDetector.DetectAndApplyChanges(remoteStates[update.ProjectGuid], update, currentUserGuid, out var details);
                    remoteStates.AddOrUpdate(result.Item1);
                    reports.Add(result.Item2);
                    if (!string.IsNullOrEmpty(details))
                    {
                        log.Debug(details);
                    }
                    // The user guids of every document usage are collected so those users can be
                    // loaded before handlers run.
                    foreach (var usage in result.Item1.DocumentStates.SelectMany(d => d.Usages))
                    {
                        userGuids.Add(usage.UserGuid);
                    }
                }
            }

            // The current user is never loaded.
            userGuids.Remove(currentUserGuid ?? string.Empty);
            if (userGuids.Count > 0)
            {
                // This blocks the queue's thread until the users are loaded, so event handlers can
                // look them up. If Dispose cancels the token, the wait throws and Enqueue's catch
                // logs it, and no events are raised for this answer.
                usersService.EnsureUsersLoadedAsync(userGuids, cancellation.Token).Wait();
            }

            foreach (var report in reports)
            {
                // A report can carry several flags, and each is tested separately, so one document
                // can raise both of its events.
                if (report.ChangeTypes.HasFlag(ChangeType.ProjectVcsRevisionChanged))
                {
                    ProjectVcsRevisionChanged?.Invoke(this, new ProjectEventArgs(report.ProjectGuid));
                }
                foreach (var documentReport in report.DocumentReports)
                {
                    var args = new DocumentEventArgs(report.ProjectGuid, documentReport.RelativePath);
                    if (documentReport.ChangeTypes.HasFlag(ChangeType.UsersChanged))
                    {
                        DocumentUsersChanged?.Invoke(this, args);
                    }
                    if (documentReport.ChangeTypes.HasFlag(ChangeType.ConflictEditorAppeared))
                    {
                        ConflictEditorAppeared?.Invoke(this, args);
                    }
                }
            }
        }

        public void Dispose()
        {
            Task last;
            // Only the current tail is taken under the lock. Waiting inside the lock would stop
            // the queued actions, which need the same lock, from running.
            lock (sync)
            {
                last = queue;
            }
            // Calls enqueued after this point are not awaited. After ten seconds, cancelling stops
            // any user loading that is still pending.
            last.Wait(TimeSpan.FromSeconds(10));
            cancellation.Cancel();
        }
    }
}
