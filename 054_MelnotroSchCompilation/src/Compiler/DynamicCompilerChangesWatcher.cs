/*
 * Receives the host's workspace notifications and maps them onto per-project containers, keyed by
 * the normalized project path without regard to case. A container is created the first time
 * GetOrAddProjectWatcher sees its path. Plain lookups through GetProject never create one, so
 * events for unknown projects are mostly ignored. Loading starts only on ProjectActivate, which
 * moves the state from eOpen through eLoading to eLoaded and then starts a background compiler.
 * Notifications that change data go through ProjectDataChanged, which marks the data changed and
 * asks the compiler for a pass. Calls that carry only a document path search the containers
 * already created, and the active document path decides which view is refreshed at once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.MessageBus.Messages;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.SpatialAnalysis;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using NLog;
using RT_Workspace;
using SCHInterfaces;

namespace Melnotro.Sch.Compilation.Compiler
{
    /// <summary>
    /// The dynamic compiler: receives the workspace notifications that SchCompilator forwards, keeps
    /// one project container with its project watcher per project path (created on first use), loads
    /// a project when it is activated and then compiles it continuously in the background.
    /// </summary>
    public class DynamicCompilerChangesWatcher : ISchDynamicCompilatorExt, ISchDynamicCompilator
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A Lazy whose value has not been read means the container has not been built; GetProject
        /// and GetCreatedProjects skip such entries.
        /// </summary>
        private readonly ConcurrentDictionary<string, Lazy<ProjectContainerBase>> projects = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Host projects, keyed like projects and stored even before their container exists, so
        /// that CreateProjectContainer can attach them; they move with a rename and are dropped
        /// with the project.
        /// </summary>
        private readonly ConcurrentDictionary<string, IProject> originalProjects = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Keyed by document path without regard to case; DocumentClosed drops the entry, so the
        /// next analysis builds a new context.
        /// </summary>
        private readonly ConcurrentDictionary<string, SpatialAnalysisContext> spatialAnalysisContexts = new(StringComparer.OrdinalIgnoreCase);
        private readonly ICompilationController compilationController;
        private readonly DocumentsViewsUpdater documentsViewsUpdater;

        /// <summary>
        /// Falls back to the free documents project when the active project is removed.
        /// </summary>
        private string activeProjectFilePath = PathHelper.FreeDocumentsProject;
        /// <summary>
        /// Empty means no active document; callers map null to empty because Equals is called on
        /// this field in several places.
        /// </summary>
        private string activeDocumentFilePath = string.Empty;

        public DynamicCompilerChangesWatcher(ICompilationController compilationController)
        {
            this.compilationController = compilationController;
            // The updater looks up a view's sheet by document path through GetSheet.
            documentsViewsUpdater = new DocumentsViewsUpdater(GetSheet);
        }

        #region Projects

        private ProjectContainerBase GetProject(string projectFilePath)
        {
            // A project whose container is not created yet is not created by a lookup.
            return projectFilePath != null && projects.TryGetValue(PathHelper.ManageProjectPath(projectFilePath), out var lazyProject) && lazyProject.IsValueCreated
                ? lazyProject.Value
                : null;
        }

        private IEnumerable<ProjectContainerBase> GetCreatedProjects()
        {
            // Entries whose Lazy is not evaluated yet are skipped, so enumerating never forces a
            // container to be created.
            return projects.Values.Where(lazyProject => lazyProject.IsValueCreated).Select(lazyProject => lazyProject.Value);
        }

        public ProjectChangesWatcher GetOrAddProjectWatcher(string projectFilePath, bool startLoading = false)
        {
            // Normalizing comes before the empty check, so a path that normalizes to empty also
            // throws.
            projectFilePath = PathHelper.ManageProjectPath(projectFilePath);
            if (string.IsNullOrEmpty(projectFilePath))
            {
                throw new ArgumentException("The Project Path can't be empty or null");
            }

            // The Lazy makes the container factory run once per path even when two threads race.
            var project = projects.GetOrAdd(projectFilePath, path => new Lazy<ProjectContainerBase>(() => CreateProjectContainer(path))).Value;
            // Only a full ProjectContainer loads; the free documents container never loads here.
            if (startLoading && project is ProjectContainer projectContainer)
            {
                LoadProjectContent(projectContainer);
            }

            return project.ProjectWatcher;
        }

        private ProjectChangesWatcher GetProjectWatcher(string projectFilePath)
        {
            return GetProject(projectFilePath)?.ProjectWatcher;
        }

        /// <summary>
        /// The first created project holding the document; a copied document may be in several.
        /// </summary>
        private ProjectChangesWatcher FindProjectWatcher(string documentFilePath)
        {
            // "First" follows the dictionary's enumeration order, and only containers already
            // created are searched.
            return GetCreatedProjects().Select(project => project.ProjectWatcher)
                .FirstOrDefault(watcher => watcher.GetProjectData().GetSchematicByPath(documentFilePath) != null);
        }

        private ProjectContainerBase CreateProjectContainer(string projectFilePath)
        {
            Logger.Info("Create project {0}", projectFilePath);
            IIdGenerator idGenerator;
            ProjectContainerBase project;
            // The free documents project gets default options and a new id generator, and nothing
            // is read from disk.
            if (PathHelper.IsFreeDocumentsProject(projectFilePath))
            {
                project = new FreeProjectContainer { ProjectOptions = ProjectOptions.CreateFreeProjectOptions() };
                idGenerator = new IdGenerator();
            }
            else
            {
                // Options, net colours and unique id mappings are read from the project file.
                var projectContent = PrjPcbReader.Create(projectFilePath).Read();
                var projectContainer = new ProjectContainer(false) { ProjectOptions = projectContent.GetProjectOptions() };
                projectContainer.InitNetInfosContainer(projectContent.GetNetInfos());
                // The container starts in eOpen so that a later LoadProjectContent can move it to
                // eLoading.
                projectContainer.TryUpdateProjectState(ProjectState.eOpen);
                project = projectContainer;
                idGenerator = new IdGenerator(projectContent.GetUniqueIdsMappings());
            }

            idGenerator.ProjectFilePath = projectFilePath;
            project.LibraryCache = new LibraryCache(projectFilePath);
            // ProjectDataChanged is handed to the watcher as its change callback.
            var watcher = new ProjectChangesWatcher(projectFilePath, project, ProjectDataChanged, new FileProjectInfoProvider(projectFilePath), idGenerator);
            project.SetProjectWatcher(watcher);

            // An original project registered before the container existed is attached now.
            if (originalProjects.TryGetValue(projectFilePath, out var originalProject))
            {
                // False here means no compilation is requested while the container is still being
                // built; SetOriginalProject and ProjectVariantChanged pass true.
                AttachOriginalProject(project, originalProject, false);
            }

            if (!PathHelper.IsFreeDocumentsProject(projectFilePath))
            {
                // Only real projects announce that they opened, using the id from their project
                // data.
                ProjectOpened.Trigger(this, watcher.GetProjectData().Id.ToString());
            }

            return project;
        }

        private void AttachOriginalProject(ProjectContainerBase project, IProject originalProject, bool requestCompilation)
        {
            project.SetOriginalProject(originalProject);
            if (project is ProjectContainer projectContainer && originalProject != null)
            {
                // The wrapper around the current variant is disposed when the block ends.
                using var currentVariant = new ComWrapperExt<IProjectVariant>(originalProject.DM_CurrentProjectVariant(), originalProject);
                projectContainer.SetProjectVariants(ApplicationUtils.GetProjectVariants(originalProject), currentVariant.Value?.DM_Description(),
                    projectContainer.ProjectWatcher.GetProjectData().ProjectFilePath, requestCompilation);
            }
        }

        /// <summary>
        /// Only a project still open starts loading; when the load completes its background
        /// compiler starts, and a cancelled load leaves it open for a later activation.
        /// </summary>
        private void LoadProjectContent(ProjectContainer projectContainer)
        {
            // The check and the state change sit under one lock, so of two concurrent activations
            // only one passes from eOpen to eLoading; the other returns.
            lock (projectContainer)
            {
                if (projectContainer.ProjectState != ProjectState.eOpen || !projectContainer.TryUpdateProjectState(ProjectState.eLoading))
                {
                    return;
                }
            }

            var watcher = projectContainer.ProjectWatcher;
            Logger.Info("Start Load Project Data {0}", watcher.GetProjectData().ProjectFilePath);
            // The first callback runs when the load completes; the second puts the state back to
            // eOpen so that a later activation can retry.
            watcher.Load(() => InitializeCompiler(projectContainer), () => projectContainer.TryUpdateProjectState(ProjectState.eOpen));
        }

        private void InitializeCompiler(ProjectContainer projectContainer)
        {
            var backgroundCompiler = BackgroundCompiler.Create(projectContainer.ProjectWatcher.GetProjectData(), compilationController);
            // If the container refuses the compiler or the move to eLoaded fails, the new compiler
            // is disposed without ever starting.
            if (!projectContainer.TrySetBackgroundCompiler(backgroundCompiler) || !projectContainer.TryUpdateProjectState(ProjectState.eLoaded))
            {
                backgroundCompiler.Dispose();
                return;
            }

            // Notifications are enabled before the compiler starts, and the first pass is
            // requested last.
            projectContainer.EnableCompileNotifications();
            backgroundCompiler.Start();
            backgroundCompiler.RequestCompilation("DCCW.ProjectLoaded");
        }

        /// <summary>
        /// A change of project data gives the project a new version, which the background compiler
        /// compiles.
        /// </summary>
        public void ProjectDataChanged(string projectFilePath, string info)
        {
            // Only a created container reacts; changes for a path that has no container are
            // dropped.
            var project = GetProject(projectFilePath);
            if (project != null)
            {
                project.ProjectWatcher.GetProjectData().ProjectDataChanged();
                // Compiler stays null until InitializeCompiler sets it, so a change made during
                // loading only marks the data.
                project.Compiler?.RequestCompilation(info);
            }
        }

        private void RemoveProject(string projectFilePath)
        {
            projectFilePath = PathHelper.ManageProjectPath(projectFilePath);
            Logger.Info("Remove project {0}", projectFilePath);
            if (activeProjectFilePath.Equals(projectFilePath, StringComparison.OrdinalIgnoreCase))
            {
                activeProjectFilePath = PathHelper.FreeDocumentsProject;
            }

            originalProjects.TryRemove(projectFilePath, out _);
            // The container is disposed only if it was created; an entry that was never read is
            // just dropped, and no closed message is sent for it.
            if (projects.TryRemove(projectFilePath, out var lazyProject) && lazyProject.IsValueCreated)
            {
                var project = lazyProject.Value;
                // The id is read before Dispose, because the closed message needs it.
                var id = project.ProjectWatcher.GetProjectData().Id;
                (project as ProjectContainer)?.TryUpdateProjectState(ProjectState.eClosed);
                project.Dispose();
                Base.MessageBus.Messages.ProjectClosed.Trigger(this, id.ToString(), projectFilePath);
            }
        }

        #endregion

        #region ISchDynamicCompilator

        public IDDMProject GetDDMProject(string projectFullPath)
        {
            // The first call forces creation, so GetProject then returns the container; an empty
            // path throws here.
            GetOrAddProjectWatcher(projectFullPath);
            return GetProject(projectFullPath);
        }

        public void SetOriginalProject(string projectFullPath, IProject originalProject)
        {
            projectFullPath = PathHelper.ManageProjectPath(projectFullPath);
            // Stored first, so a container created later still gets it; one that already exists is
            // attached now, with a compilation requested.
            originalProjects[projectFullPath] = originalProject;
            if (GetProject(projectFullPath) is { } project)
            {
                AttachOriginalProject(project, originalProject, true);
            }
        }

        /// <summary>
        /// The host's object helper is not handed to the compiler here, so there is none.
        /// </summary>
        public object GetIDMObjectHelper()
        {
            return null;
        }

        #endregion

        #region ISchDynamicCompilatorExt

        public string GetOwnerProjectPath(string documentPath)
        {
            return FindProjectWatcher(documentPath)?.GetProjectData().ProjectFilePath;
        }

        public Rt_Schematic.ISchCommandManager CreateCommandManager(string projectPath, string documentPath, bool newRouter)
        {
            // With no project path, the document is searched among created projects; otherwise the
            // project's container is created if needed.
            var watcher = string.IsNullOrEmpty(projectPath) ? FindProjectWatcher(documentPath) : GetOrAddProjectWatcher(projectPath);
            var schematicBuilder = watcher?.GetSchematicBuilder(documentPath);
            if (schematicBuilder == null)
            {
                return null;
            }

            return newRouter
                ? new CommandManagerWithRouting(schematicBuilder, new SchDataModelUpdater())
                : new CommandManagerWithoutRouting(schematicBuilder, new SchDataModelUpdater());
        }

        public ISchDocument GetActiveDocument()
        {
            return GetSchematicOwner(activeDocumentFilePath) as ISchDocument;
        }

        private object GetSchematicOwner(string documentPath)
        {
            // Each step may yield null: no created project holds the document, the schematic is
            // missing, or it has no owner.
            return FindProjectWatcher(documentPath)?.GetProjectData().GetSchematicByPath(documentPath)?.SchData.GetOwner();
        }

        private ISheet GetSheet(string documentPath)
        {
            return GetSchematicOwner(documentPath) as ISheet;
        }

        /// <summary>
        /// Open documents are those whose model is not in basic state.
        /// </summary>
        public void RefreshOpenDocuments(bool updateAll)
        {
            // Collects the open document paths from every created project.
            var openDocuments = GetCreatedProjects()
                .SelectMany(project => project.ProjectWatcher.GetProjectData().Schematics.Values)
                .Where(schematic => schematic.State != SchematicDataState.eBasic)
                .Select(schematic => schematic.GetFilePath())
                .ToList();
            RefreshOpenDocuments(openDocuments, updateAll);
        }

        /// <summary>
        /// The active document's view is refreshed now; the others when they are activated.
        /// </summary>
        public void RefreshOpenDocuments(IEnumerable<string> documentPaths, bool updateAll)
        {
            documentsViewsUpdater.AddDocumentsViewsToUpdate(documentPaths, !updateAll);
            documentsViewsUpdater.UpdateDocumentViewIfRequired(activeDocumentFilePath);
        }

        public void FinalizeScrapCompile(string documentPath)
        {
            FindProjectWatcher(documentPath)?.FinalizeScrapCompile(documentPath);
        }

        /// <summary>
        /// Each document keeps one spatial analysis context, built on its first analysis.
        /// </summary>
        public void PerformSpatialAnalysis(string documentPath)
        {
            var watcher = FindProjectWatcher(documentPath);
            if (watcher == null)
            {
                return;
            }

            // ConcurrentDictionary.GetOrAdd may run the factory twice if two calls race; both
            // contexts are then initialised but only one is kept.
            spatialAnalysisContexts.GetOrAdd(documentPath, path =>
            {
                var context = new SpatialAnalysisContext(path, watcher.GetProjectData());
                context.Init();
                return context;
            }).PerformSpatialAnalysis();
        }

        public void UpdateObject(IBasicContainer dataObject, string projectPath, string documentPath)
        {
            // Objects that expose no owning data object are ignored.
            if ((dataObject as IDataObjectOwner)?.GetDataObject() is not { } schDataObject)
            {
                return;
            }

            // The action carries the normalized project path; the container is created if needed,
            // processes the update and is then recompiled.
            var processAction = new SchProcessAction(PathHelper.ManageProjectPath(projectPath), documentPath);
            processAction.UpdateObject(schDataObject);
            GetOrAddProjectWatcher(projectPath).ProcessObjects(processAction);
            ProjectDataChanged(projectPath, "DCCW.UpdateObject");
        }

        public void ProjectOpening(string projectPath)
        {
            Logger.Trace("ProjectOpening: {0}", projectPath);
            // Opening only creates the container; loading waits for ProjectActivate.
            GetOrAddProjectWatcher(projectPath);
        }

        public void ProjectClosed(string projectPath, bool notify)
        {
            Logger.Trace("ProjectClosed: {0}", projectPath);
            // The free documents project stays for the lifetime of the compiler.
            if (!PathHelper.IsFreeDocumentsProject(projectPath))
            {
                RemoveProject(projectPath);
            }
        }

        public void ProjectCompiled(string projectPath)
        {
            GetProject(projectPath)?.Compiler?.RequestCompilation("DCCW.ProjectCompiled");
        }

        public void ProjectActivate(string projectPath)
        {
            // The normalized path becomes the active project, and passing true starts its load.
            projectPath = PathHelper.ManageProjectPath(projectPath);
            activeProjectFilePath = projectPath;
            GetOrAddProjectWatcher(projectPath, true);
        }

        public void ProjectSettingsChanged(string projectPath)
        {
            if (GetProject(projectPath) is ProjectContainer project)
            {
                // Options are read again from the project file, then the project is recompiled.
                project.ProjectOptions = PrjPcbReader.Create(PathHelper.ManageProjectPath(projectPath)).Read().GetProjectOptions();
                ProjectDataChanged(projectPath, "DCCW.ProjectSettingsChanged");
            }
        }

        public void ProjectVariantChanged(string projectPath)
        {
            if (GetProject(projectPath) is ProjectContainer project && project.OriginalProject != null)
            {
                // The stored host project is attached again so the new current variant is picked
                // up, with a compilation requested.
                AttachOriginalProject(project, project.OriginalProject, true);
            }
        }

        /// <summary>
        /// The order is the documents' order in the project file.
        /// </summary>
        public void ProjectDocumentsOrderChanged(string projectPath)
        {
            if (GetProject(projectPath) is ProjectContainer project)
            {
                var documents = new FileProjectInfoProvider(PathHelper.ManageProjectPath(projectPath)).GetDocumentInfoList();
                var positionsMap = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                // The map gives each document its position in the file list, e.g. [A, B, C]
                // becomes {A:0, B:1, C:2}; a repeated full path keeps its last index.
                for (var i = 0; i < documents.Count; i++)
                {
                    positionsMap[documents[i].FullPath] = i;
                }

                project.ProjectWatcher.GetProjectData().UpdateProjectDocumentsOrder(positionsMap);
                ProjectDataChanged(projectPath, "DCCW.ProjectDocumentsOrderChanged");
            }
        }

        public void ProjectImportStarted(string projectPath)
        {
            GetOrAddProjectWatcher(projectPath);
            // GetOrAddProjectWatcher has just forced the container into existence, so GetProject
            // does not return null here.
            GetProject(projectPath).SetIsImportUnderway(true);
        }

        public void ProjectImportFinished(string projectPath)
        {
            if (GetProject(projectPath) is { } project)
            {
                project.SetIsImportUnderway(false);
                // After the import the content is repaired first, then recompiled.
                project.ProjectWatcher.RepairProjectContentAfterImport();
                ProjectDataChanged(projectPath, "DCCW.ProjectImportFinished");
            }
        }

        public void ProjectManagedParametersChanged(string projectPath)
        {
            ProjectDataChanged(projectPath, "DCCW.ProjectManagedParametersChanged");
        }

        public void ProjectNameChanging(string oldPath, string newPath)
        {
            oldPath = PathHelper.ManageProjectPath(oldPath);
            newPath = PathHelper.ManageProjectPath(newPath);
            // The same Lazy moves to the new key, so a container keeps its state; only a created
            // one is told its new path.
            if (projects.TryRemove(oldPath, out var lazyProject))
            {
                if (lazyProject.IsValueCreated)
                {
                    lazyProject.Value.ProjectWatcher.ChangeProjectPath(newPath);
                }

                // Anything already stored under the new path is overwritten.
                projects[newPath] = lazyProject;
            }

            if (originalProjects.TryRemove(oldPath, out var originalProject))
            {
                originalProjects[newPath] = originalProject;
            }

            if (activeProjectFilePath.Equals(oldPath, StringComparison.OrdinalIgnoreCase))
            {
                activeProjectFilePath = newPath;
            }
        }

        public void DocumentOpening(string projectPath, string documentPath)
        {
            Logger.Trace("DocumentOpening: {0}, {1}", documentPath, projectPath);
            GetOrAddProjectWatcher(projectPath).DocumentOpening(documentPath);
        }

        public bool TryGetAutomaticSheetNumber(string projectPath, string documentPath, out string automaticSheetNumber)
        {
            return GetOrAddProjectWatcher(projectPath).TryGetAutomaticSheetNumber(documentPath, out automaticSheetNumber);
        }

        public void DocumentClosed(string projectPath, string documentPath, bool modified)
        {
            Logger.Trace("DocumentClosed: {0}, {1}, modified: {2}", documentPath, projectPath, modified);
            GetOrAddProjectWatcher(projectPath).DocumentClosed(documentPath, modified);
            // A closed document loses its pending view refresh and its spatial context; if it was
            // active, clearing goes through DocumentActivate so DocumentActivated fires with an
            // empty path.
            documentsViewsUpdater.RemoveDocumentViewToUpdate(documentPath);
            spatialAnalysisContexts.TryRemove(documentPath, out _);
            if (activeDocumentFilePath.Equals(documentPath, StringComparison.OrdinalIgnoreCase))
            {
                DocumentActivate(string.Empty);
            }
        }

        /// <summary>
        /// A view left to refresh while the document was in the background is refreshed when it
        /// becomes active.
        /// </summary>
        public void DocumentActivate(string documentPath)
        {
            var activeDocumentPath = documentPath ?? string.Empty;
            // Activating the same path again (ignoring case) does nothing, so the message fires
            // only on a real change.
            if (activeDocumentFilePath.Equals(activeDocumentPath, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            activeDocumentFilePath = activeDocumentPath;
            DocumentActivated.Trigger(this, activeDocumentFilePath);
            documentsViewsUpdater.UpdateDocumentViewIfRequired(activeDocumentFilePath);
        }

        public void DocumentSaved(string documentPath)
        {
            FindProjectWatcher(documentPath)?.DocumentSaved(documentPath);
        }

        /// <summary>
        /// Nothing in this version acts before a save; DocumentSaved does the work after it.
        /// </summary>
        public void DocumentBeforeSave(string documentPath)
        {
        }

        public (ISchDataSheet Sheet, SchematicDataState State, bool IsDeviceSheet) DocumentRemoved(string projectPath, string documentPath)
        {
            Logger.Trace("DocumentRemoved: {0}, {1}", documentPath, projectPath);
            // No container is created here; for an unknown project an empty sheet with eClosed is
            // returned.
            var watcher = GetProjectWatcher(projectPath);
            if (watcher == null)
            {
                return (null, SchematicDataState.eClosed, false);
            }

            var removed = watcher.DocumentRemoved(documentPath);
            // The project is recompiled only when a sheet was actually removed.
            if (removed.Item1 != null)
            {
                ProjectDataChanged(projectPath, "DCCW.DocumentRemoved");
            }

            return removed;
        }

        public void DocumentRemoved(string documentPath)
        {
            if (FindProjectWatcher(documentPath) is { } watcher)
            {
                DocumentRemoved(watcher.GetProjectData().ProjectFilePath, documentPath);
            }
        }

        public void DocumentAdded(string projectPath, string documentPath, SchematicDataState state)
        {
            Logger.Trace("DocumentAdded: {0}, {1}", documentPath, projectPath);
            GetOrAddProjectWatcher(projectPath).DocumentAdded(documentPath, state);
        }

        /// <summary>
        /// The sheet's unique ids are repaired before its model is built; the mappings of repaired
        /// ids are kept for the unique id repair that runs with the next compilation.
        /// </summary>
        public void DocumentLoading(ISchDataSheet sheet, string projectPath, string documentPath, bool isDeviceSheet, SchematicDataState state)
        {
            Logger.Info("DocumentLoading: {0}, {1}", documentPath, projectPath);
            var watcher = GetOrAddProjectWatcher(projectPath);
            // Ids are fixed first; the generator and mappings it returns are what the loading step
            // uses.
            var uniqueIdMappings = watcher.FixUniqueIdsIfRequiredBeforeDocumentLoading(documentPath, sheet, out var schIdGenerator);
            watcher.DocumentLoading(documentPath, sheet, isDeviceSheet, state, schIdGenerator, uniqueIdMappings);
            ProjectDataChanged(projectPath, "DCCW.DocumentLoading");
            if (uniqueIdMappings.Count > 0)
            {
                // The version is read after ProjectDataChanged has run, and each mapping is
                // recorded under it with the document path.
                GetProject(projectPath).RegisterUniqueIdMappings(new[] { (watcher.GetProjectData().Version, documentPath, uniqueIdMappings) });
            }
        }

        public void DocumentNameChanging(string projectPath, string oldPath, string newPath)
        {
            if (activeDocumentFilePath.Equals(oldPath, StringComparison.OrdinalIgnoreCase))
            {
                // Renaming the active document keeps it active under its new path.
                activeDocumentFilePath = newPath ?? string.Empty;
            }

            GetOrAddProjectWatcher(projectPath).DocumentRenamed(oldPath, newPath);
        }

        public void DocumentRevisionChanged(string documentPath)
        {
            FindProjectWatcher(documentPath)?.DocumentRevisionChanged(documentPath);
        }

        public void LibraryAdded(string projectPath, string libraryPath)
        {
            ProjectDataChanged(projectPath, "DCCW.LibraryAdded");
        }

        public void LibraryRemoved(string projectPath, string libraryPath)
        {
            ProjectDataChanged(projectPath, "DCCW.LibraryRemoved");
        }

        public void LibraryUpdateFromLocalLibraries()
        {
            RecompileAll("DCCW.LibraryUpdateFromLocalLibraries");
        }

        public void CompilePreferencesChanged()
        {
            RecompileAll("DCCW.CompilePreferencesChanged");
        }

        public void AutomaticCrossReferencesSettingsChanged()
        {
            RecompileAll("DCCW.AutomaticCrossReferencesSettingsChanged");
        }

        public void LibrarySourceChanged()
        {
            // ToList takes a snapshot, so changes to the dictionary during the loop do not affect
            // it.
            GetCreatedProjects().OfType<ProjectContainer>().ToList().ForEach(project => project.LibrarySourceChanged());
        }

        private void RecompileAll(string info)
        {
            // Every created project gets a new version and a compilation request, each tagged with
            // the same info.
            GetCreatedProjects().ToList().ForEach(project => ProjectDataChanged(project.ProjectWatcher.GetProjectData().ProjectFilePath, info));
        }

        #endregion

        /// <summary>
        /// Every project, the free documents project too, is closed and its compiler stopped.
        /// </summary>
        public void ApplicationShutDown()
        {
            // The keys are copied first because RemoveProject removes entries while the loop runs;
            // unlike ProjectClosed, this also removes the free documents project.
            projects.Keys.ToList().ForEach(RemoveProject);
        }

        /// <summary>
        /// Nothing in this version waits for the main window; the projects load on activation.
        /// </summary>
        public void GUIShowed()
        {
        }
    }
}
