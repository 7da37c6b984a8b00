/*
 * Watches edits to harness documents and batches them per project and document before passing them
 * to that project's ProjectChangesWatcher. Object adds, removes and updates go into the current
 * ProcessAction only when the document is a harness document and no import is running. The batch
 * is flushed when ProcessEnd is called or when a change arrives for a different context. Project
 * containers are kept per path in a case-insensitive map and built lazily on first request.
 * Project and document lifecycle calls are routed to the matching watcher, and the active project
 * and document are tracked. The expected order is ProcessStart, then any number of object calls,
 * then ProcessEnd.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using Melnotro.Har.Core.Design;
using Melnotro.Sch.Base.MessageBus.Messages;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.DesignUtils;
using NLog;
using RT_SchDataModel;
using RT_Workspace;
using SCHInterfaces;

namespace Melnotro.Har.Core
{
    public class HarnessChangesWatcher : IHarnessChangesWatcher, IChangesWatcher
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Project containers keyed by path, compared case-insensitively. Each is wrapped in a
        /// Lazy, so a path's container and watcher are built at most once even if GetOrAdd races.
        /// Lookups through GetProject ignore entries whose Lazy has not been evaluated yet.
        /// </summary>
        private ConcurrentDictionary<string, Lazy<ProjectContainer>> Projects { get; } = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// When a container is built, the entry for its path is copied into
        /// ProjectContainer.OriginalProject. The entry is dropped when the project is removed.
        /// </summary>
        private ConcurrentDictionary<string, IProject> OriginalProjects { get; } = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Counts only the time spent inside the object handlers and the final flush. It is started
        /// and paused around each change, so the idle gaps between changes are excluded.
        /// </summary>
        private Stopwatch ProcessingTime { get; } = new();

        /// <summary>
        /// Runs from the first change after ProcessStart until the next reset, so it includes the
        /// gaps between stages that ProcessingTime skips.
        /// </summary>
        private Stopwatch ProcessingTimeTotal { get; } = new();

        /// <summary>
        /// The batch of pending changes for one project and document context. The value
        /// ProcessAction.Empty means nothing is pending, and every flush puts this value back.
        /// </summary>
        private ProcessAction ProcessAction { get; set; } = ProcessAction.Empty;

        /// <summary>
        /// Sticky flag. Once set, by the project watcher or by a failed flush, the next non-empty
        /// flush rebuilds its document and clears the flag.
        /// </summary>
        private bool DocumentRebuildNeeded { get; set; }
        private string ActiveProjectFilePath { get; set; } = "Free Documents";
        private string ActiveDocumentFilePath { get; set; } = string.Empty;

        #region SCHInterfaces.IChangesWatcher
        /// <summary>
        /// A single entry point for both directions: the data object's GetInContainer result
        /// decides whether it is recorded as added or removed. Containers that are not
        /// IDataObjectOwner, or that yield no data object, are ignored.
        /// </summary>
        public void RegisterObject(IBasicContainer basicContainer, string projectFilePath, string documentFilePath)
        {
            if (basicContainer is not IDataObjectOwner owner || owner.GetDataObject() is not { } dataObject)
            {
                return;
            }

            if (dataObject.GetInContainer())
            {
                AddObject(dataObject, projectFilePath, documentFilePath);
                return;
            }

            RemoveObject(dataObject, projectFilePath, documentFilePath);
        }

        private void AddObject(ISchDataObject dataObject, string projectFilePath, string documentFilePath)
        {
            // The path is normalized here because Projects and ProcessAction compare the project
            // paths they store.
            projectFilePath = PathHelper.ManageProjectPath(projectFilePath);

            // ManageProcess may flush a previous batch first. The timers are started only after
            // that, so a flush of another context is not timed as part of this change.
            if (ManageProcess(projectFilePath, documentFilePath))
            {
                StartProcessingTimers();
                ProcessAction.AddObject(dataObject);
                PauseProcessingTimer();
            }
        }

        private void RemoveObject(ISchDataObject dataObject, string projectFilePath, string documentFilePath)
        {
            projectFilePath = PathHelper.ManageProjectPath(projectFilePath);

            if (ManageProcess(projectFilePath, documentFilePath))
            {
                StartProcessingTimers();
                ProcessAction.DeleteObject(dataObject);
                PauseProcessingTimer();
            }
        }

        public void UpdateObject(IBasicContainer basicContainer, string projectFilePath, string documentFilePath)
        {
            // A container that is not an IDataObjectOwner yields null here, and that null is
            // passed on to the data-object overload.
            UpdateObject((basicContainer as IDataObjectOwner)?.GetDataObject(), projectFilePath, documentFilePath);
        }

        public void UpdateObject(ISchDataObject dataObject, string projectFilePath, string documentFilePath)
        {
            projectFilePath = PathHelper.ManageProjectPath(projectFilePath);

            if (ManageProcess(projectFilePath, documentFilePath))
            {
                StartProcessingTimers();
                ProcessAction.UpdateObject(dataObject);
                PauseProcessingTimer();
            }
        }
        #endregion SCHInterfaces.IChangesWatcher

        /// <summary>
        /// Decides whether a change is recorded, and switches the batch context when needed. It
        /// returns false for null or non-harness document paths, and while the project reports an
        /// import underway. In those cases the caller drops the change.
        /// </summary>
        private bool ManageProcess(string projectFilePath, string documentFilePath)
        {
            // IsImportUnderway only sees containers that are already built, so a project that has
            // never been requested counts as not importing.
            if (documentFilePath is not null && FileExtensionsHelper.IsHarnessDocument(documentFilePath) && !IsImportUnderway(projectFilePath))
            {
                // IMPORTANT: create new process action first, to be compared with the previous instance
                if (ProcessAction.SetContext(projectFilePath, documentFilePath) is { } newProcessAction)
                {
                    // The old batch is flushed with multiProcessAction set to true, so it skips
                    // the compilation request unless a rebuild happens. The flush resets
                    // ProcessAction to Empty, and the new batch is assigned after that.
                    ProcessObjectsEnd(true);
                    ProcessAction = newProcessAction;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false when the path is null or the project container has not been built.
        /// </summary>
        private bool IsImportUnderway(string projectFilePath)
        {
            var project = GetProject(projectFilePath);
            return project?.IsImportUnderway ?? false;
        }

        /// <summary>
        /// Starts a new measured operation. Both stopwatches go back to zero before the first
        /// change of the batch.
        /// </summary>
        public void ProcessStart()
        {
            ResetProcessingTimers();
        }

        public void ProcessEnd()
        {
            // The flush below is counted in both timings. The totals logged afterwards cover every
            // change since ProcessStart.
            StartProcessingTimers();
            ProcessObjectsEnd(false);
            Logger.Info("Operation took: {0} ms (fully: {1} ms)", (int)ProcessingTime.ElapsedMilliseconds, (int)ProcessingTimeTotal.ElapsedMilliseconds);
        }

        /// <summary>
        /// Pushes the pending batch to its project watcher and always leaves ProcessAction empty
        /// afterwards, including when an exception is thrown.
        /// </summary>
        private void ProcessObjectsEnd(bool multiProcessAction)
        {
            if (ProcessAction.IsEmpty())
            {
                return;
            }

            try
            {
                // This may build the project container if it is missing, because the batch stores
                // only the project path.
                var projectWatcher = GetOrAddProjectWatcher(ProcessAction.ProjectPath);
                // The flag is combined with OR, so a rebuild requested by an earlier failure is
                // not lost when this watcher reports no rebuild.
                DocumentRebuildNeeded |= projectWatcher.IsDocumentRebuildNeeded(ProcessAction.DocumentFullPath);
                ProcessInternal(projectWatcher, multiProcessAction);
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex, "Process End - something went wrong (PROJ: " + ProcessAction.ProjectPath + " DOC: " + ProcessAction.DocumentFullPath + ")");
                // Marks the state as inconsistent so that the next flush rebuilds its document.
                // The exception is still rethrown to the caller.
                DocumentRebuildNeeded = true;
                throw;
            }
            finally
            {
                // Runs even after a failure, so a batch that failed is never replayed.
                ProcessAction = ProcessAction.Empty;
            }
        }

        /// <summary>
        /// The objects are always processed first. After that, the batch ends either with a full
        /// document rebuild or with lighter change notifications.
        /// </summary>
        private void ProcessInternal(ProjectChangesWatcher projectWatcher, bool multiAction)
        {
            var project = projectWatcher.Project;
            projectWatcher.ProcessObjects(ProcessAction);
            if (DocumentRebuildNeeded)
            {
                // The flag is cleared before the rebuild, so a rebuild that throws does not leave
                // it set for the next flush.
                DocumentRebuildNeeded = false;
                var documentPath = ProcessAction.DocumentFullPath;
                // The document may not be found in the project, in which case a null data document
                // is passed to the rebuild.
                var dataDocument = project.GetDocumentByFilePath(documentPath)?.DataObject;
                RebuildDocument(project.ProjectFilePath, documentPath, dataDocument);
                RequestCompilation(projectWatcher, "Action.ProcessEnd");
            }
            else
            {
                // Only updated wires trigger ProjectDataChanged. Additions, deletions and updates
                // of other object types do not.
                if (ProcessAction.Updated.Any(obj => obj is ISchDataWire))
                {
                    project.ProjectDataChanged();
                }

                // Only a final flush requests compilation, meaning one called from ProcessEnd.
                // Flushes caused by a context switch do not.
                if (!multiAction)
                {
                    RequestCompilation(projectWatcher, "Action.ProcessEnd");
                }
            }
        }

        private void RebuildDocument(string projectFilePath, string documentFilePath, ISchDataHarnessDocument dataDocument)
        {
            Logger.Error("Rebuild of the {0} [{1}] is starting...", dataDocument?.GetType().Name, dataDocument?.GetUniqueId());
            // Goes through GetOrAddProjectWatcher with the project's own path, which resolves to
            // the watcher that owns the document.
            GetOrAddProjectWatcher(projectFilePath).RestoreDocumentContent(documentFilePath, dataDocument);
        }

        private void StartProcessingTimers()
        {
            // changes are done in several stages: need to count total process or separate ones
            ProcessingTime.Start();
            // The total stopwatch starts only once per operation. ResetProcessingTimers is the
            // only place where it stops.
            if (!ProcessingTimeTotal.IsRunning)
            {
                ProcessingTimeTotal.Start();
            }
        }

        private void PauseProcessingTimer()
        {
            // changes are done in several stages: need to count total process or separate ones
            ProcessingTime.Stop();
        }

        private void ResetProcessingTimers()
        {
            ProcessingTime.Reset();
            ProcessingTimeTotal.Reset();
        }

        /// <summary>
        /// A read-only lookup that never creates a container. It returns null for a null path, an
        /// unknown path, or a Lazy that has not been evaluated yet.
        /// </summary>
        private ProjectContainer? GetProject(string? projectFilePath)
        {
            if (projectFilePath is null)
            {
                return null;
            }

            return Projects.TryGetValue(projectFilePath, out var lazyProject) && lazyProject.IsValueCreated ? lazyProject.Value : null;
        }

        /// <summary>
        /// Returns the watcher for a path and creates the container on first use. Any options
        /// passed later for an existing path are ignored, because only the Lazy that wins GetOrAdd
        /// captures its options. When startLoading is true, it also starts loading the project
        /// content.
        /// </summary>
        public ProjectChangesWatcher GetOrAddProjectWatcher(string projectFilePath, ProjectOptions options = null, bool startLoading = false)
        {
            // Null or empty paths are rejected before they can become dictionary keys.
            if (string.IsNullOrEmpty(projectFilePath))
            {
                throw new ArgumentException("The Harness Project Path can't be empty or null");
            }

            var lazyProject = Projects.GetOrAdd(
                projectFilePath,
                projectFilePath =>
                {
                    return new Lazy<ProjectContainer>(() =>
                    {
                        if (options is null)
                        {
                            options = new ProjectOptions();
                        }

                        var project = CreateProjectContainer(projectFilePath, options);
                        // The watcher gets this class's ProjectDataChanged as its callback. The
                        // callback reaches a project only after its container is built.
                        var watcher = new ProjectChangesWatcher(projectFilePath, project, ProjectDataChanged);
                        // The container and the watcher point to each other, so either one can be
                        // reached from the other.
                        project.ProjectWatcher = watcher;
                        if (OriginalProjects.TryGetValue(projectFilePath, out var originalProject))
                        {
                            project.OriginalProject = originalProject;
                        }

                        //Triggering event on ProjectOpening wasn't successful because the main document of the project is opened only after ProjectOpening.
                        if (!PathHelper.IsFreeDocumentsProject(projectFilePath))
                        {
                            var id = watcher.Project.Id;
                            ProjectOpened.Trigger(this, id.ToString());
                        }

                        return project;
                    });
                });

            // Evaluating the Lazy here runs the factory above, so the container exists before this
            // method returns.
            var project = lazyProject.Value; // crate a new ProjectWatcher on first access
            if (startLoading)
            {
                LoadProjectContent(project);
            }

            return project.ProjectWatcher;
        }

        /// <summary>
        /// Loads the project content only while the state is eOpen. A loaded or closed project is
        /// left as it is. The lock serializes this check for one container.
        /// </summary>
        private void LoadProjectContent(ProjectContainer projectContainer)
        {
            lock (projectContainer)
            {
                if (projectContainer.ProjectState != ProjectState.eOpen)
                {
                    return;
                }

                var watcher = projectContainer.ProjectWatcher;
                string projectPath = watcher.Project.ProjectFilePath;
                Logger.Info("Start Load Harness Project Data {0}", projectPath);

                // On success the state becomes eLoaded and the compiler is initialized. On failure
                // the state goes back to eOpen, so a later activation can try again.
                watcher.Load(() =>
                {
                    projectContainer.ProjectState = ProjectState.eLoaded;
                    InitializeCompiler(projectContainer);
                }, () =>
                {
                    projectContainer.ProjectState = ProjectState.eOpen;
                });
            }
        }

        private ProjectContainer CreateProjectContainer(string projectFilePath, ProjectOptions projectOptions)
        {
            // Every new container starts in eOpen, which is the only state LoadProjectContent
            // accepts.
            return new ProjectContainer
            {
                ProjectOptions = projectOptions,
                ProjectState = ProjectState.eOpen,
            };
        }

        /// <summary>
        /// Also called back by each ProjectChangesWatcher. A project whose container is not built
        /// yet is ignored.
        /// </summary>
        public void ProjectDataChanged(string projectFilePath, string info)
        {
            var projectWatcher = GetProjectWatcher(projectFilePath);
            if (projectWatcher != null)
            {
                projectWatcher.Project.ProjectDataChanged();
                RequestCompilation(projectWatcher, info);
            }
        }

        #region ISchChangesWatcher
        public void ProjectOpening(string projectFilePath)
        {
            Logger.Trace("Harness ProjectOpening: projectFilePath: {0}", projectFilePath);
            // Builds the container and watcher early without loading any content.
            GetOrAddProjectWatcher(projectFilePath);
        }

        public void ProjectClosed(string projectFilePath, bool isReloadingPossible)
        {
            Logger.Trace("(V{1}) Harness ProjectClosed: projectFilePath: {0}", projectFilePath, TryGetProjectVersion(projectFilePath));
            RemoveProject(projectFilePath, isReloadingPossible);
        }

        /// <summary>
        /// The path is normalized and compared case-insensitively. For example, activating an
        /// already active path again with different letter case does nothing.
        /// </summary>
        public void ProjectActivate(string projectFilePath)
        {
            var projectPath = PathHelper.ManageProjectPath(projectFilePath);
            if (ActiveProjectFilePath.Equals(projectPath, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            ActiveProjectFilePath = projectPath;

            // Start early - collected project's changes can be easily processed in case the file is open in multiple app instances
            GetOrAddProjectWatcher(ActiveProjectFilePath, null, true);
        }

        public void ProjectImportStarted(string projectFilePath)
        {
        }

        public void ProjectImportFinished(string projectFilePath)
        {
        }

        public void ProjectCompiled(string projectFilePath)
        {
        }

        public void ProjectDocumentsOrderChanged(string projectFilePath)
        {
        }

        public void ProjectSettingsChanged(string projectFilePath)
        {
        }

        public void ProjectManagedParametersChanged(string projectFilePath)
        {
        }

        /// <summary>
        /// Exceptions are logged as fatal with both paths and then rethrown to the caller.
        /// </summary>
        public void DocumentOpening(string projectFilePath, string documentFilePath)
        {
            Logger.Trace("(V{2}) Harness DocumentOpening: documentFilePath: {0}, projectFilePath: {1}", documentFilePath, projectFilePath, TryGetProjectVersion(projectFilePath));
            try
            {
                GetOrAddProjectWatcher(projectFilePath).DocumentOpening(documentFilePath);
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex, "Harness DocumentOpening " + projectFilePath + " " + documentFilePath);
                throw;
            }
        }

        public void DocumentClosed(string projectFilePath, string documentFilePath, bool hadAnyUnsavedChanges)
        {
            Logger.Trace("(V{3}) Harness DocumentClosed: documentFilePath: {0}, projectFilePath: {1}, hadAnyUnsavedChanges: {2}", documentFilePath, projectFilePath, hadAnyUnsavedChanges, TryGetProjectVersion(projectFilePath));
            try
            {
                GetOrAddProjectWatcher(projectFilePath).DocumentClosed(documentFilePath, hadAnyUnsavedChanges);
                // A pending batch for the closed document is dropped, so no later flush writes
                // changes for a document that is no longer open.
                ClearProcessIfNeeded(projectFilePath, documentFilePath);

                if (ActiveDocumentFilePath.Equals(documentFilePath, StringComparison.OrdinalIgnoreCase))
                {
                    // Clearing the active document through DocumentActivate also publishes
                    // DocumentActivated with an empty path.
                    DocumentActivate(string.Empty);
                }
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex, "Harness DocumentClosed " + projectFilePath + " " + documentFilePath);
                throw;
            }
        }

        /// <summary>
        /// A null path is treated as empty. DocumentActivated is raised only when the path changes,
        /// compared case-insensitively.
        /// </summary>
        public void DocumentActivate(string documentFilePath)
        {
            var activeDocumentPath = documentFilePath ?? string.Empty;
            if (ActiveDocumentFilePath.Equals(activeDocumentPath, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            ActiveDocumentFilePath = activeDocumentPath;
            DocumentActivated.Trigger(this, ActiveDocumentFilePath);
        }

        public void DocumentSaved(string documentFilePath)
        {
            // Only built projects are searched. A document that no project contains is ignored.
            FindProjectWatcher(documentFilePath)?.DocumentSaved(documentFilePath);
        }

        /// <summary>
        /// The project container is created if it is missing, so a document can be added before the
        /// project is opened.
        /// </summary>
        public void DocumentAdded(string projectFilePath, string documentFilePath, HarnessDocumentState documentState = HarnessDocumentState.Unknown)
        {
            Logger.Trace("(V{2}) Harness DocumentAdded: documentFilePath: {0}, projectFilePath: {1}", documentFilePath, projectFilePath, TryGetProjectVersion(projectFilePath));
            try
            {
                GetOrAddProjectWatcher(projectFilePath).DocumentAdded(documentFilePath, documentState);
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex, "Harness DocumentAdded " + projectFilePath + " " + documentFilePath);
                throw;
            }
        }

        /// <summary>
        /// Host-facing overload. Non-harness documents are ignored, as are projects that are
        /// neither harness project files nor the free documents project. Everything else is
        /// forwarded with state Loaded.
        /// </summary>
        public void DocumentLoading(string projectFilePath, string documentFilePath, ISchDataHarnessDocument dataDocument)
        {
            projectFilePath = PathHelper.ManageProjectPath(projectFilePath);

            if (!FileExtensionsHelper.IsHarnessDocument(documentFilePath))
            {
                return;
            }

            if (!FileExtensionsHelper.IsHarnessProjectFile(projectFilePath) && !PathHelper.IsFreeDocumentsProject(projectFilePath))
            {
                //We are probably in SchDoc project
                return;
            }

            DocumentLoading(projectFilePath, documentFilePath, dataDocument, HarnessDocumentState.Loaded);
        }

        /// <summary>
        /// An empty document path is accepted only for the free documents project and is normalized
        /// to an empty string. For any other project it throws, and the exception is logged as
        /// fatal and rethrown.
        /// </summary>
        public void DocumentLoading(string projectFilePath, string documentFilePath, ISchDataHarnessDocument dataDocument, HarnessDocumentState documentState)
        {
            projectFilePath = PathHelper.ManageProjectPath(projectFilePath);

            try
            {
                if (string.IsNullOrEmpty(documentFilePath))
                {
                    if (!PathHelper.IsFreeDocumentsProject(projectFilePath))
                    {
                        Logger.Error("Harness Document Path is null");
                        throw new ArgumentException("The document has null path for project: " + projectFilePath);
                    }

                    documentFilePath = string.Empty;
                }

                var projectWatcher = GetOrAddProjectWatcher(projectFilePath);
                DocumentLoadingInternal(projectFilePath, documentFilePath, dataDocument, documentState, projectWatcher);
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex, "Harness DocumentLoading " + projectFilePath + " " + documentFilePath);
                throw;
            }
        }

        public (ISchDataHarnessDocument document, HarnessDocumentState documentState) DocumentRemoved(string projectFilePath, string documentFilePath)
        {
            return (null, HarnessDocumentState.Unknown);
        }

        public void DocumentRemoved(string documentFilePath)
        {
            Logger.Trace("Harness DocumentRemoved: documentFilePath: {0}", documentFilePath);
            // The owning project is found from the document path alone, because no project path is
            // given here.
            var projectWatcher = FindProjectWatcher(documentFilePath);
            if (projectWatcher != null)
            {
                projectWatcher.DocumentRemoved(documentFilePath);
                // Uses the path stored on the found project, so the pending batch is cleared for
                // that project.
                ClearProcessIfNeeded(projectWatcher.Project.ProjectFilePath, documentFilePath);
            }
        }

        public void DocumentNameChanging(string projectFilePath, string oldDocumentFilePath, string newDocumentFilePath)
        {
            Logger.Trace("(V{3}) Harness DocumentNameChanging: oldDocumentFilePath: {0}, newDocumentFilePath: {1}, projectFilePath: {2}", oldDocumentFilePath, newDocumentFilePath, projectFilePath, TryGetProjectVersion(projectFilePath));

            // Update context BEFORE processing document rename to make sure it's propagated further
            if (ActiveProjectFilePath.Equals(projectFilePath, StringComparison.OrdinalIgnoreCase) && ActiveDocumentFilePath.Equals(oldDocumentFilePath, StringComparison.OrdinalIgnoreCase))
            {
                ActiveDocumentFilePath = newDocumentFilePath ?? string.Empty;
            }

            // The pending batch is retargeted to the new name only when the watcher reports that
            // the rename was applied.
            if (GetOrAddProjectWatcher(projectFilePath).DocumentRenamed(oldDocumentFilePath, newDocumentFilePath))
            {
                ProcessAction.UpdateContext(oldDocumentFilePath, newDocumentFilePath);
            }
        }

        public void LibraryAdded(string projectFilePath, string libraryFilePath)
        {
        }

        public void LibraryRemoved(string projectFilePath, string libraryFilePath)
        {
        }
        #endregion

        /// <summary>
        /// Returns null when the container has not been built yet, and never creates one.
        /// </summary>
        public ProjectChangesWatcher? GetProjectWatcher(string projectFilePath)
        {
            return GetProject(projectFilePath)?.ProjectWatcher;
        }

        /// <summary>
        /// Scans only built containers. Several may hold the same document path, and the one
        /// returned is the first in the dictionary's enumeration order, which is not specified.
        /// </summary>
        private ProjectChangesWatcher? FindProjectWatcher(string documentFilePath)
        {
            foreach (var lazy in Projects.Values)
            {
                if (lazy.IsValueCreated && lazy.Value.ProjectWatcher.Project.GetDocumentByFilePath(documentFilePath) is not null)
                {
                    // Find the first one with successful match: multiple occurrences are possible (e.g Copy and Paste)
                    return lazy.Value.ProjectWatcher;
                }
            }

            return null;
        }

        /// <summary>
        /// Drops the pending batch when it has changes for the given project. With no document path
        /// the whole project matches. Otherwise the document must match as well. For example, a
        /// batch for project P and document D is cleared by (P, null) or (P, D), but kept for (P,
        /// E).
        /// </summary>
        private void ClearProcessIfNeeded(string projectFilePath, string? documentFilePath = null)
        {
            if (!ProcessAction.IsEmpty() && ProcessAction.HasChanges() && string.Equals(ProcessAction.ProjectPath, projectFilePath, StringComparison.OrdinalIgnoreCase))
            {
                if (string.IsNullOrEmpty(documentFilePath) || string.Equals(ProcessAction.DocumentFullPath, documentFilePath, StringComparison.OrdinalIgnoreCase))
                {
                    ProcessAction = ProcessAction.Empty;
                }
            }
        }

        /// <summary>
        /// The free documents project is never removed. For any other project, the original entry
        /// and the container are dropped. If the container had been built, it is closed, disposed,
        /// and announced as closed.
        /// </summary>
        private void RemoveProject(string projectFilePath, bool isReloadingPossible)
        {
            Logger.Info("Remove harness " + projectFilePath);
            if (PathHelper.IsFreeDocumentsProject(projectFilePath))
            {
                return;
            }
            if (ActiveProjectFilePath.Equals(projectFilePath, StringComparison.OrdinalIgnoreCase))
            {
                // Resets the active project through ProjectActivate with a null path before the
                // container disappears.
                ProjectActivate(null);
            }

            OriginalProjects.TryRemove(projectFilePath, out var _);

            // An entry whose Lazy was never evaluated is removed silently, without Dispose or a
            // ProjectClosed message.
            if (Projects.TryRemove(projectFilePath, out var lazyProject) && lazyProject.IsValueCreated)
            {
                if (lazyProject.Value is { } project)
                {
                    // The id is read before Dispose, while the container is still usable, because
                    // the message published below needs it.
                    var id = project.ProjectWatcher.Project.Id;
                    project.ProjectState = ProjectState.eClosed;
                    project.Dispose();
                    ClearProcessIfNeeded(projectFilePath);

                    Melnotro.Sch.Base.MessageBus.Messages.ProjectClosed.Trigger(this, id.ToString(), projectFilePath);
                }
            }
        }

        /// <summary>
        /// Used only for log messages. Returns 0 when the project container is not built.
        /// </summary>
        private int TryGetProjectVersion(string projectFilePath)
        {
            return GetProject(projectFilePath)?.ProjectWatcher?.Project.Version ?? 0;
        }

        private void RequestCompilation(ProjectChangesWatcher projectWatcher, string info)
        {
        }

        /// <summary>
        /// Forwards the document load to the project watcher and times it. The finish message is
        /// logged only on success, and failures are logged as fatal and rethrown.
        /// </summary>
        private void DocumentLoadingInternal(string projectFilePath, string documentFilePath, ISchDataHarnessDocument dataDocument, HarnessDocumentState documentState, ProjectChangesWatcher projectWatcher)
        {
            Logger.Info("(V{3}) Harness documentLoading: documentFilePath: {0}, projectFilePath: {1}", documentFilePath, projectFilePath, TryGetProjectVersion(projectFilePath));
            var sw = Stopwatch.StartNew();
            try
            {
                projectWatcher.DocumentLoading(documentFilePath, dataDocument, documentState);
                RequestCompilation(projectWatcher, "DCCW.DocumentLoading (delayed)");
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex, "Delayed Harness DocumentLoading " + projectFilePath + " " + documentFilePath);
                throw;
            }
            Logger.Info("(V{1}) ({0:s\\.fff} s) Harness documentLoading finished", sw.Elapsed, TryGetProjectVersion(projectFilePath));
        }

        private void InitializeCompiler(ProjectContainer projectContainer)
        {
        }
    }
}
