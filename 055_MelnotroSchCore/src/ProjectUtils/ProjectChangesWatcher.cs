/*
 * Keeps a project's in-memory model in step with what happens to its schematic documents: loading,
 * opening, closing, adding, removing, renaming and saving. A case-insensitive map from document
 * path to SchematicBuilder sits beside the schematic list held by ProjectData, and most changes
 * touch both under the project's data-access writer lock. Load moves the project from eCreated to
 * eLoading; when the reader reports completion it registers the built schematics, marks the
 * project eCompleted and starts file watching. Open requests that arrive while a document is still
 * loading are queued and replayed once loading ends. Closing a document either drops its schematic
 * to basic state or reloads it from disk, usually on a background task that Dispose can cancel.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Debug;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.Model.Harness;
using Melnotro.Sch.Core.ProjectUtils.DataFile;
using Melnotro.Sch.Core.VirtualParameters;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using NLog;
using SCH;

namespace Melnotro.Sch.Core.ProjectUtils
{
    public class ProjectChangesWatcher : IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly Design.ProjectData projectData;
        /// <summary>
        /// Called with the project file path and a short tag naming the change, after a document is
        /// added, renamed or reloaded from file.
        /// </summary>
        private readonly Action<string, string> projectDataChangedEvent;
        private readonly IProjectInfoProvider projectInfoProvider;
        private readonly IIdGenerator idGenerator;
        /// <summary>
        /// Set only for regular projects; otherwise it stays null, VirtualParametersManager returns
        /// null, and every call made on it through ?. is skipped.
        /// </summary>
        private readonly Lazy<VirtualParametersManager> virtualParametersManager;
        /// <summary>
        /// Set only for regular projects; InitFilesManager registers its HandleNotification as the
        /// observer for ".Harness" files.
        /// </summary>
        private readonly HarnessFilesChangesHandler harnessFilesChangesHandler;
        public VirtualParametersManager VirtualParametersManager => virtualParametersManager?.Value;

        /// <summary>
        /// Keys are compared ignoring case, so two paths that differ only in letter case share one
        /// builder entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, SchematicBuilder> schematicBuilders = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Filled by AreThereAnySheetsToKeepInCache and handed to ProjectData.Close in Dispose.
        /// </summary>
        private readonly List<string> sheetsToKeepInCache = new();
        /// <summary>
        /// Paths whose open request arrived while the document was still loading. Entries are added
        /// by DocumentOpening and drained by DocumentLoading or by DocumentOpening's second check,
        /// always under documentsOpenedDuringLoadingSyncObject.
        /// </summary>
        private readonly List<string> documentsOpenedDuringLoading = new();
        private readonly object documentsOpenedDuringLoadingSyncObject = new();
        /// <summary>
        /// Each path acts as a one-shot flag: AddDocumentToRebuild sets it and
        /// IsDocumentRebuildNeeded consumes it.
        /// </summary>
        private readonly HashSet<string> documentsToRebuildPaths = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Volatile so that IsLoading and IsCompleted on other threads see the latest value; it
        /// moves eCreated to eLoading, then to eCompleted or eDisposed.
        /// </summary>
        private volatile ProjectState projectState;
        private ProjectFilesWatcher projectFilesWatcher;
        private FilesManager filesManager;
        /// <summary>
        /// Created on demand by CreateCancellationToken and shared by the load and every background
        /// close; Dispose cancels it and then drops it.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        public ProjectChangesWatcher(string projectPath, IProjectContainer projectContainer, Action<string, string> projectDataChangedEvent,
            IProjectInfoProvider projectInfoProvider,
            IIdGenerator idGenerator)
        {
            this.projectData = new Design.ProjectData(idGenerator, projectContainer, projectPath);
            this.projectData.SheetContentLoader = new DataFile.SheetContentLoader(idGenerator);
            // The project type is derived from the path before the check below, so the same path
            // always decides whether the regular-only helpers are created.
            projectContainer.ProjectType = ProjectUtils.GetProjectType(projectPath);
            this.projectDataChangedEvent = projectDataChangedEvent;
            this.projectInfoProvider = projectInfoProvider;
            this.idGenerator = idGenerator;

            projectState = ProjectState.eCreated;

            if (projectContainer.ProjectType == Design.ProjectType.eRegular)
            {
                // Lazy, so the manager is only built the first time VirtualParametersManager is
                // read; the factory captures projectContainer and the already-created projectData.
                virtualParametersManager = new Lazy<VirtualParametersManager>(() => new VirtualParametersManager(projectContainer.GetObjectsByPhysicalNameProvider, this.projectData.GetCoreObject));
                this.harnessFilesChangesHandler = new HarnessFilesChangesHandler(this.projectData, this.projectData.HarnessDefinitions.RefreshHarnessDefinitions);
            }

            // Runs last, after projectData and the helpers exist, because the watcher is handed
            // this instance.
            InitProjectWatcher(projectPath);
        }

        private void InitProjectWatcher(string projectPath)
        {
            // Disposes any earlier watcher before replacing it, so a second call from
            // ChangeProjectPath doesn't leave two watchers running; the field stays null when the
            // path is not to be watched.
            projectFilesWatcher?.Dispose();
            projectFilesWatcher = null;

            if (ActiveWatchProjectPath(projectPath))
            {
                projectFilesWatcher = new ProjectFilesWatcher(this);
            }
        }

        private bool ActiveWatchProjectPath(string projectPath)
        {
            // True only when the path is not a free-documents project, is a valid path, and does
            // not start (ignoring case) with the release temporary folder path.
            return !PathHelper.IsFreeDocumentsProject(projectPath) &&
                FileHelper.IsValidPath(projectPath) &&
                !projectPath.StartsWith(IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings.GetReleaseTemporaryFolderPath(), StringComparison.OrdinalIgnoreCase);
        }

        public Design.ProjectData GetProjectData()
        {
            return projectData;
        }

        public IEnumerable<string> GetDocumentsPaths()
        {
            return projectData.Schematics.GetFilesPaths();
        }

        public bool Contains(string schematicPath)
        {
            // Linear scan over every schematic in the project, comparing file paths ignoring case;
            // the builder map is not consulted.
            return projectData.Schematics.Values.Any(sch => sch.GetFilePath().Equals(schematicPath, StringComparison.OrdinalIgnoreCase));
        }

        public IIdGeneratorsProvider GetIdGeneratorsProvider(Design.SchematicData schematic = null)
        {
            // With no schematic argument the provider is the project-wide one.
            return ProjectUtils.GetIdGeneratorsProvider(schematic, idGenerator, projectData.ProjectFilePath);
        }

        public void ProcessObjects(SchProcessAction process)
        {
            // Everything below, including the graphical refresh and the structure-change
            // notification, runs while the writer lock is held; finally releases it even if a step
            // throws.
            projectData.Synchronization.GetDataAccessWriterLock("ProjectChangesWatcher.ProcessObjects()");
            try
            {
                var schBuilder = GetSchematicBuilder(process.DocumentFullPath);
                if (schBuilder == null)
                {
                    // A missing builder is only reported outside no-GUI mode; in both cases the
                    // process is silently dropped.
                    if (!IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings.IsNoGUIMode())
                    {
                        Logger.Error("(V{0}) Missing schematic builder {1}", projectData.Version, process.DocumentFullPath);
                    }

                    return;
                }

                // The process is applied to the model first; the view refresh, virtual parameters
                // and project notification below all depend on its result.
                schBuilder.ProcessObjectsSynchronized(process);

                if (schBuilder.GetSchematicData().SchData.GetOwner() is SCHInterfaces.ISheet sheet)
                {
                    sheet.GetGraphicalView()?.FullUpdate();
                }

                VirtualParametersManager?.ProcessObjects(process);

                // Project content listeners are notified only when the builder reports a possible
                // structure change, passing along the managed sheet symbol updates it collected.
                if (schBuilder.TakePossibleProjectStructureChange())
                {
                    projectData.ProjectContentChanged(schBuilder.TakeManagedSheetSymbolsUpdates());
                }

                // Full project integrity check, run only when the debug adapter enables integrity
                // checkers.
                if (DebugAdapter.Instance.IntegrityCheckersEnabled)
                {
                    new ProjectIntegrityChecker(projectData).Check();
                }
            }
            finally
            {
                projectData.Synchronization.ReleaseDataAccessWriterLock();
            }
        }

        public void ExecuteUsingSchematicBuilder(string schematicFilePath, Action<SchematicBuilder> action)
        {
            // Same lock and missing-builder handling as ProcessObjects, but the caller's action
            // decides what to do with the builder.
            projectData.Synchronization.GetDataAccessWriterLock("ProjectChangesWatcher.ExecuteUsingSchematicBuilder()");
            try
            {
                var schBuilder = GetSchematicBuilder(schematicFilePath);
                if (schBuilder == null)
                {
                    if (!IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings.IsNoGUIMode())
                    {
                        Logger.Error("(V{0}) Missing schematic builder {1}", projectData.Version, schematicFilePath);
                    }

                    return;
                }

                action.Invoke(schBuilder);
            }
            finally
            {
                projectData.Synchronization.ReleaseDataAccessWriterLock();
            }
        }

        public SchematicBuilder GetSchematicBuilder(string documentFullPath)
        {
            // Null path returns null rather than throwing; the lookup needs no lock because the
            // map is concurrent.
            if (documentFullPath == null)
            {
                return null;
            }

            if (schematicBuilders.TryGetValue(documentFullPath, out var schBuilder))
            {
                return schBuilder;
            }

            return null;
        }

        /// <summary>
        /// Double-checked creation: a lock-free lookup first, then a second lookup under the writer
        /// lock, so only one builder is built per path. A builder found by the first lookup is
        /// returned as it is, and the device flag and mapping infos are not applied to it.
        /// </summary>
        public SchematicBuilder GetOrCreateSchematicBuilder(
            string documentFullPath,
            ISchDataSheet dataSheet,
            bool isDeviceSheet,
            SchematicDataState documentState,
            IIdGenerator schIdGenerator,
            IReadOnlyList<UniqueIdMappingInfo> uniqueIdMappingInfos = null)
        {
            if (documentFullPath == null || dataSheet == null)
            {
                // Placeholder {1} is the version and {0} is the path, matching the argument order.
                Logger.Error("(V{1}) Unable to get model builder for documentPath:{0}", documentFullPath, projectData.Version);
                return null;
            }

            if (schematicBuilders.TryGetValue(documentFullPath, out var schBuilder))
            {
                return schBuilder;
            }

            projectData.Synchronization.GetDataAccessWriterLock("ProjectChangesWatcher.GetOrCreateSchematicBuilder()");
            try
            {
                if (!schematicBuilders.TryGetValue(documentFullPath, out schBuilder))
                {
                    // Built inside the lock so two concurrent callers can't both build a builder
                    // for the same path.
                    schematicBuilders.TryAdd(documentFullPath, schBuilder = SchematicBuilder.Build(documentFullPath, dataSheet, schIdGenerator, documentState));
                }

                var schematicData = schBuilder.GetSchematicData();

                if (isDeviceSheet)
                {
                    schematicData.IsDeviceSheet = true;
                    // A sheet with no item revision GUID gets an empty string rather than null.
                    schematicData.RevisionGuid = schematicData.SchData.GetItemRevisionGUID() ?? string.Empty;
                }

                if (uniqueIdMappingInfos != null)
                {
                    schematicData.UniqueIdMappingInfos = uniqueIdMappingInfos;
                }

                // Registers the schematic in project data or replaces the one stored there, every
                // time the lock path is taken, even when the builder already existed.
                projectData.UpdateSchematic(schematicData);
            }
            finally
            {
                projectData.Synchronization.ReleaseDataAccessWriterLock();
            }

            return schBuilder;
        }

        private void TryAddSchematicBuilders(IEnumerable<SchematicBuilder> schematicBuildersToAdd)
        {
            // Used when loading completes; the whole batch is added under a single writer lock.
            projectData.Synchronization.GetDataAccessWriterLock("ProjectChangesWatcher.TryAddSchematicBuilders()");
            try
            {
                foreach (var schematicBuilder in schematicBuildersToAdd)
                {
                    var schematicData = schematicBuilder.GetSchematicData();
                    var documentFullPath = schematicData.GetFilePath();
                    // A builder is added only when its path is not yet mapped and its schematic is
                    // the very instance project data holds under that id. If a document was loaded
                    // while the project was being read, the loaded builder is kept and the stale
                    // one is dropped.
                    if (!schematicBuilders.ContainsKey(documentFullPath) && ReferenceEquals(schematicData, projectData.GetSchematic(schematicData.Id)))
                    {
                        schematicBuilders.TryAdd(documentFullPath, schematicBuilder);
                    }
                }
            }
            finally
            {
                projectData.Synchronization.ReleaseDataAccessWriterLock();
            }
        }

        private void AddOrUpdateSchematicBuilder(SchematicBuilder schematicBuilder)
        {
            projectData.Synchronization.GetDataAccessWriterLock("ProjectChangesWatcher.AddOrUpdateSchematicBuilder()");
            try
            {
                var schematicData = schematicBuilder.GetSchematicData();
                string documentFullPath = schematicData.GetFilePath();

                // Remove, update project data, then add, all under the lock, so the map and
                // project data switch to the new builder together.
                schematicBuilders.TryRemove(documentFullPath, out _);
                projectData.UpdateSchematic(schematicData);
                schematicBuilders.TryAdd(documentFullPath, schematicBuilder);
            }
            finally
            {
                projectData.Synchronization.ReleaseDataAccessWriterLock();
            }
        }

        private SchematicBuilder RemoveSchematicBuilder(string documentFullPath)
        {
            // Returns the removed builder, or null when none was mapped to the path.
            if (schematicBuilders.TryRemove(documentFullPath, out var schematicBuilder))
            {
                return schematicBuilder;
            }

            return null;
        }

        public void RepairProjectContentAfterImport()
        {
            // Runs over every mapped builder without taking the writer lock.
            foreach (var schematicBuilder in schematicBuilders.Values)
            {
                var modelRepairer = new PostImportModelRepairer(schematicBuilder.GetSchematicData().SchData);
                modelRepairer.HideParametersOnSheet();
                modelRepairer.FixStyleOfPorts();
            }
        }

        public void RebuildProjectContent()
        {
            // Enumerating a ConcurrentDictionary tolerates the removal and re-adding that
            // RestoreDocumentContent performs on each entry.
            foreach (var builderItem in schematicBuilders)
            {
                var schematicData = builderItem.Value.GetSchematicData();
                var sheetData = schematicData.SchData;

                RestoreDocumentContent(sheetData, builderItem.Key);
            }
        }

        public void RestoreDocumentContent(ISchDataSheet sheetData, string documentFullPath)
        {
            // The old builder is removed first, so GetOrCreateSchematicBuilder below always builds
            // a fresh one on the given sheet. That new builder reuses the old device flag, state
            // and id generator, then copies its state from the old builder.
            var schematicBuilder = RemoveSchematicBuilder(documentFullPath);
            var schematicData = schematicBuilder.GetSchematicData();

            GetOrCreateSchematicBuilder(documentFullPath, sheetData, schematicData.IsDeviceSheet, schematicData.State, schematicData.IdGenerator)?.CopyState(schematicBuilder);
        }

        public bool DoesProjectContainSchematicBuiltOnThisSheet(ISchDataSheet sheet, string documentFullPath)
        {
            // Reference equality: true only when the project's schematic at that path wraps this
            // exact sheet object, not merely an equal one.
            return ReferenceEquals(sheet, projectData.GetSchematicByPath(documentFullPath)?.SchData);
        }

        public IReadOnlyList<UniqueIdMappingInfo> FixUniqueIdsIfRequiredBeforeDocumentLoading(string documentPath, ISchDataSheet sheet,
            out IIdGenerator schIdGenerator)
        {
            Logger.Info("(V{0}) FixUniqueIdsIfRequiredBeforeDocumentLoading: documentFullPath: {1}, projectFullPath: {2}", projectData.Version, documentPath, projectData.ProjectFilePath);
            var sw = Stopwatch.StartNew();
            IReadOnlyList<UniqueIdMappingInfo> result;

            try
            {
                var schematicData = projectData.GetSchematicByPath(documentPath);
                // No schematic at the path, or one that already wraps this sheet, means ids can be
                // fixed directly. Otherwise a different sheet object is replacing the schematic,
                // so the old schematic's unique ids are cleaned up first, bracketed by the reload
                // debug events.
                if (schematicData == null || ReferenceEquals(sheet, schematicData.SchData))
                {
                    result = FixUniqueIdsIfRequiredBeforeDocumentLoadingInternal(documentPath, sheet, out schIdGenerator);
                }
                else
                {
                    DebugAdapter.Instance.SchematicReloadingStarted(projectData.Id);
                    try
                    {
                        UniqueIdUtils.CleanupUniqueIds(GetIdGeneratorsProvider(schematicData), schematicData);

                        result = FixUniqueIdsIfRequiredBeforeDocumentLoadingInternal(documentPath, sheet, out schIdGenerator);
                    }
                    finally
                    {
                        DebugAdapter.Instance.SchematicReloadingFinished(projectData);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged as fatal with the project and document paths, then rethrown, so the
                // timing message below is not written on failure.
                Logger.Fatal(ex, "FixUniqueIdsIfRequiredBeforeDocumentLoading " + projectData.ProjectFilePath + " " + documentPath);
                throw;
            }

            // Format s\.fff prints elapsed seconds with milliseconds, for example 2.345 for 2345
            // ms.
            Logger.Info("(V{0}) ({1:s\\.fff} s) FixUniqueIdsIfRequiredBeforeDocumentLoading finished", projectData.Version, sw.Elapsed);
            return result;
        }

        private IReadOnlyList<UniqueIdMappingInfo> FixUniqueIdsIfRequiredBeforeDocumentLoadingInternal(string documentPath, ISchDataSheet sheet,
            out IIdGenerator schIdGenerator)
        {
            // Always uses the project-wide provider, and hands out its schematic-scope generator
            // even when the sheet is not a SchDataSheet and no ids are fixed.
            var provider = GetIdGeneratorsProvider();
            schIdGenerator = provider.SchematicScopeGenerator;

            if (!(sheet is SchDataSheet schDataSheet))
            {
                return UniqueIdConsistencyStrategyExt.EmptyMappingInfos;
            }

            // The context pairs the document path with the unique id the project file records for
            // that document.
            var context = new FixUniqueIdsContext(documentPath, projectData.GetDocumentUniqueIdFromProject(documentPath));
            return UniqueIdConsistencyStrategyExt.FixUniqueIdsIfRequired(schDataSheet, provider, context);
        }

        public void DocumentLoading(string documentPath, ISchDataSheet sheet, bool isDeviceSheet, SchematicDataState documentState,
            IIdGenerator schIdGenerator, IReadOnlyList<UniqueIdMappingInfo> uniqueIdMappingInfos)
        {
            Design.SchematicData schematicData = null;
            try
            {
                // Removes the old builder first so that GetOrCreateSchematicBuilder builds on the
                // freshly loaded sheet instead of returning the previous builder.
                RemoveSchematicBuilder(documentPath);
                schematicData = GetOrCreateSchematicBuilder(documentPath, sheet, isDeviceSheet, documentState, schIdGenerator, uniqueIdMappingInfos).GetSchematicData();
            }
            finally
            {
                // Runs even if building throws: a queued open request for this path is always
                // taken out of the queue, but it is only replayed when a schematic was actually
                // obtained.
                lock (documentsOpenedDuringLoadingSyncObject)
                {
                    if(documentsOpenedDuringLoading.Remove(documentPath, StringComparison.OrdinalIgnoreCase) && schematicData != null)
                    {
                        DocumentOpening(schematicData);
                    }
                }
            }
        }

        public void DocumentOpening(string documentFullPath)
        {
            // A document that is not loading is opened immediately; otherwise the request is
            // queued for DocumentLoading to replay.
            if (!projectData.Synchronization.IsDocumentLoading(documentFullPath))
            {
                DocumentOpeningInternal();
                return;
            }

            lock (documentsOpenedDuringLoadingSyncObject)
            {
                if (!documentsOpenedDuringLoading.Contains(documentFullPath))
                {
                    documentsOpenedDuringLoading.Add(documentFullPath);
                }
            }

            // Local helper: opens the schematic if the project knows the path, then saves and
            // shows the file version report even when the schematic is null.
            void DocumentOpeningInternal()
            {
                var schematicData = projectData.GetSchematicByPath(documentFullPath);
                if (schematicData != null)
                {
                    DocumentOpening(schematicData);
                }
                projectData.FileVersionInfoManager.SaveAndShowReport(schematicData);
            }

            // Second check for the case where loading finished between the first check and
            // queueing, after DocumentLoading's finally had already run. Remove returns false if
            // DocumentLoading drained the entry first, so the document is not opened twice.
            if (!projectData.Synchronization.IsDocumentLoading(documentFullPath))
            {
                lock (documentsOpenedDuringLoadingSyncObject)
                {
                    if (documentsOpenedDuringLoading.Remove(documentFullPath, StringComparison.OrdinalIgnoreCase))
                    {
                        DocumentOpeningInternal();
                    }
                }
            }
        }

        private void DocumentOpening(Design.SchematicData schematicData)
        {
            // Opening upgrades the schematic to full state before virtual parameters are told
            // about it.
            new SchematicStateProcessor(schematicData).ChangeStateAndProcess(SchematicDataState.eFull);
            VirtualParametersManager?.DocumentOpen(schematicData);
        }

        private void DocumentClosedInternal(string documentFullPath, Design.SchematicData schematicData, bool hadAnyUnsavedChanges,
            CancellationToken? cancellationToken = null)
        {
            // An unchanged SchDataSheet is detached through the event handler and dropped to basic
            // state, and its IsClosing flag is cleared.
            if (!hadAnyUnsavedChanges && schematicData.SchData is SchDataSheet schDataSheet)
            {
                SchDataModel2.Instance.ProcessSheetUsingEventHandler(schDataSheet, ownerSheet: null, filePath: documentFullPath, projectFilePath: projectData.ProjectFilePath, eventHandler: new SchDocumentDetachLoadEventHandler());
                new SchematicStateProcessor(schematicData).ChangeStateAndProcess(SchematicDataState.eBasic);

                schematicData.IsClosing = false;
            }
            else
            {
                // A document with unsaved changes, or a non-SchDataSheet, has its unique ids
                // cleaned up and is reloaded from disk in basic state. When that reload fails, for
                // example because the file is gone or the token was cancelled, the schematic and
                // its builder are removed from the project.
                DebugAdapter.Instance.SchematicReloadingStarted(projectData.Id);
                try
                {
                    UniqueIdUtils.CleanupUniqueIds(GetIdGeneratorsProvider(schematicData), schematicData);

                    if (!LoadClosedSchematicDataFromFile(schematicData.GetFilePath(), cancellationToken))
                    {
                        projectData.RemoveSchematic(schematicData);
                        RemoveSchematicBuilder(documentFullPath);
                    }
                }
                finally
                {
                    DebugAdapter.Instance.SchematicReloadingFinished(projectData);
                }
            }
        }

        public void DocumentClosed(string documentFullPath, bool hadAnyUnsavedChanges)
        {
            // Untracked documents are ignored; virtual parameters are told about the close before
            // the state check below.
            if (!schematicBuilders.TryGetValue(documentFullPath, out var schematicBuilder))
            {
                return;
            }
            VirtualParametersManager?.DocumentClose(documentFullPath);

            var schematicData = schematicBuilder.GetSchematicData();

            // A schematic already in basic state needs no downgrade or reload.
            if (schematicData.State == SchematicDataState.eBasic)
            {
                return;
            }

            // Marked as closing so AreThereAnySheetsToKeepInCache skips it while the close is in
            // progress.
            schematicData.IsClosing = true;

            // During import the close runs synchronously; otherwise it runs on a background task
            // with the shared token, so Dispose can cancel it.
            if (projectData.Owner.IsImportUnderway)
            {
                DocumentClosedInternal(documentFullPath, schematicData, hadAnyUnsavedChanges);
                return;
            }

            var cancellationToken = CreateCancellationToken();
            Task.Factory.StartNew(() => DocumentClosedInternal(documentFullPath, schematicData, hadAnyUnsavedChanges, cancellationToken), cancellationToken);
        }

        public void DocumentAdded(string documentFullPath, SchematicDataState state)
        {
            // Builds the schematic from disk using the unique id the project records for the path;
            // a null builder means nothing could be built and nothing is changed.
            var schematicBuilder = SchematicUtils.BuildSchematic(documentFullPath, GetIdGeneratorsProvider(), projectData.GetDocumentUniqueIdFromProject(documentFullPath), state, true);
            if (schematicBuilder == null)
            {
                return;
            }

            var schematicData = schematicBuilder.GetSchematicData();

            // Stops when the project already has a schematic built on this exact sheet object.
            if (DoesProjectContainSchematicBuiltOnThisSheet(schematicData.SchData, documentFullPath))
            {
                return;
            }

            // Dropped to basic state before being offered to project data; when a schematic for it
            // already exists, the method returns without registering the builder or raising the
            // event.
            new SchematicStateProcessor(schematicData).ChangeStateAndProcess(SchematicDataState.eBasic);
            if (!projectData.AddSchematicIfNotExists(schematicData))
            {
                return;
            }

            TryAddSchematicBuilders(schematicBuilder.ToSingleItemSequence());

            projectDataChangedEvent?.Invoke(projectData.ProjectFilePath, "PCW.DocumentAdded");
        }

        public (ISchDataSheet, SchematicDataState, bool) DocumentRemoved(string documentFullPath)
        {
            // The builder is removed even when the project has no schematic at the path.
            RemoveSchematicBuilder(documentFullPath);

            var schematicData = projectData.GetSchematicByPath(documentFullPath);
            if (schematicData == null)
            {
                // Unknown path yields (null, eClosed, false).
                return (null, SchematicDataState.eClosed, false);
            }

            projectData.RemoveSchematic(schematicData);
            schematicData.SchData.SetNetColorsCache(null);
            // Returns the sheet, its state and device flag so the caller can reuse the removed
            // document.
            return (schematicData.SchData, schematicData.State, schematicData.IsDeviceSheet);
        }

        public bool DocumentRenamed(string oldDocumentFullPath, string newDocumentFullPath)
        {
            // The document order is renamed and stored even when no schematic matches the old
            // path.
            var projectDocumentsOrder = projectData.ProjectDocumentsOrder.RenameProjectDocument(oldDocumentFullPath, newDocumentFullPath);
            projectData.UpdateProjectDocumentsOrder(projectDocumentsOrder);

            var schematic = projectData.GetSchematicByPath(oldDocumentFullPath);
            if (schematic != null)
            {
                projectData.Synchronization.DocumentRenamed(oldDocumentFullPath, newDocumentFullPath);
                projectData.UpdateSchematicPathAndName(schematic.Id, oldDocumentFullPath, newDocumentFullPath);

                var schematicBuilder = RemoveSchematicBuilder(oldDocumentFullPath);
                if (schematicBuilder != null)
                {
                    // The indexer overwrites any builder already mapped to the new path.
                    schematicBuilders[newDocumentFullPath] = schematicBuilder;
                }

                projectDataChangedEvent?.Invoke(projectData.ProjectFilePath, "PCW.DocumentRenamed");
                // True only when the project had a schematic at the old path.
                return true;
            }

            return false;
        }

        public void DocumentSaved(string documentFullPath)
        {
            var schematic = projectData.GetSchematicByPath(documentFullPath);
            if (schematic != null)
            {
                // After a save the sheet no longer has unsaved unique-id changes, and formula
                // labels that depend on ModifiedDate are redrawn.
                schematic.SchData.SetHasUnsavedUniqueIdsChanges(false);
                schematic.GraphicallyInvalidateFormulaLabels("ModifiedDate");
            }
        }

        public void DocumentRevisionChanged(string documentFullPath)
        {
            var schematic = projectData.GetSchematicByPath(documentFullPath);
            if (schematic == null)
            {
                return;
            }

            // Only formula labels that use the document-revision system parameter are invalidated.
            schematic.GraphicallyInvalidateFormulaLabels(RT_Workspace.Consts.cSystemParameterNames[RT_Workspace.TSystemParameterKind.eDocumentRevision]);
        }

        public void FinalizeScrapCompile(string documentFullPath)
        {
            GetSchematicBuilder(documentFullPath)?.FinalizeScrapCompile();
        }

        public bool TryGetAutomaticSheetNumber(string documentFullPath, out string autoSheetNumber)
        {
            bool res = false;
            autoSheetNumber = string.Empty;
            // True only when auto sheet numbering is on, the project is not a free-documents
            // project, and the path is a known non-device schematic; in every other case the out
            // value is an empty string.
            if (projectData.Owner.ProjectOptions.AutoSheetNumbering && !PathHelper.IsFreeDocumentsProject(projectData.ProjectFilePath))
            {
                var schematicData = projectData.GetSchematicByPath(documentFullPath);
                if (schematicData != null && !schematicData.IsDeviceSheet)
                {
                    res = true;
                    autoSheetNumber = schematicData.GetSheetNumber();
                }
            }
            return res;
        }

        internal bool LoadClosedSchematicDataFromFile(string documentFullPath, CancellationToken? cancellationToken = null)
        {
            // Reloads the document from disk directly in basic state, replacing any builder mapped
            // to the path.
            var schematicBuilder = SchematicUtils.BuildSchematic(documentFullPath, GetIdGeneratorsProvider(), projectData.GetDocumentUniqueIdFromProject(documentFullPath), SchematicDataState.eBasic, cancellationToken: cancellationToken);
            if (schematicBuilder != null)
            {
                AddOrUpdateSchematicBuilder(schematicBuilder);
                projectDataChangedEvent?.Invoke(projectData.ProjectFilePath, "PCW.ClosedSchematic");
                return true;
            }
            // A null builder is logged as a removal only when the failure was not caused by
            // cancellation.
            if(cancellationToken == null || !cancellationToken.Value.IsCancellationRequested)
            {
                Logger.Info("(V{1}) Closed document removed from project {0}", documentFullPath, projectData.Version);
            }
            return false;
        }

        public bool IsLoading()
        {
            return projectState == ProjectState.eLoading;
        }

        public bool IsCompleted()
        {
            return projectState == ProjectState.eCompleted;
        }

        /// <summary>
        /// Moves to nextProjectState only when the current state equals requiredProjectState, and
        /// reports whether it moved. For example, after Load's cancel callback sets eDisposed, a
        /// later Dispose finds no eCompleted and leaves the state unchanged.
        /// </summary>
        private bool UpdateProjectState(ProjectState requiredProjectState, ProjectState nextProjectState)
        {
            if (projectState == requiredProjectState)
            {
                projectState = nextProjectState;
                return true;
            }

            return false;
        }

        private CancellationToken CreateCancellationToken()
        {
            // Reuses the existing source, so every caller before Dispose shares one token.
            cancellationTokenSource ??= new CancellationTokenSource();

            return cancellationTokenSource.Token;
        }

        public void Load(Action onComplete = null, Action onCancel = null)
        {
            // Load runs at most once: any state other than eCreated returns immediately.
            if (!UpdateProjectState(ProjectState.eCreated, ProjectState.eLoading))
            {
                return;
            }

            // The reader receives CreateCancellationToken as a function, so it can fetch the token
            // that Dispose will cancel.
            IoCProvider.Resolve<ISchematicReader>().LoadSchematics(projectInfoProvider, projectData, schematicBuildersToAdd =>
            {
                // Order on completion: register the built schematics, mark the project completed,
                // start the files manager, then call onComplete.
                TryAddSchematicBuilders(schematicBuildersToAdd);
                UpdateProjectState(ProjectState.eLoading, ProjectState.eCompleted);
                InitFilesManager();
                onComplete?.Invoke();
            }, () =>
            {
                // A cancelled load ends in eDisposed and never starts the files manager.
                UpdateProjectState(ProjectState.eLoading, ProjectState.eDisposed);
                onCancel?.Invoke();
            }, CreateCancellationToken);
        }

        private void InitFilesManager()
        {
            if (ActiveWatchProjectPath(projectData.ProjectFilePath))
            {
                // Watches the directory containing the project file and routes ".Harness"
                // notifications to the harness handler before enabling the watcher.
                filesManager = new FilesManager(Path.GetDirectoryName(projectData.ProjectFilePath));
                this.filesManager.RegisterObserver(".Harness", this.harnessFilesChangesHandler.HandleNotification);
                filesManager.EnableFilesWatcher();
            }
        }

        public bool AreThereAnySheetsToKeepInCache(out Dictionary<string, SchematicDataState> sheetsToKeepInCacheStates)
        {
            sheetsToKeepInCacheStates = null;

            foreach (var sch in projectData.Schematics.Values)
            {
                // Only schematics beyond basic state that are not being closed are kept; each one
                // is also added to sheetsToKeepInCache for Dispose.
                if (sch.State != SchematicDataState.eBasic && !sch.IsClosing)
                {
                    sheetsToKeepInCacheStates ??= new Dictionary<string, SchematicDataState>(StringComparer.OrdinalIgnoreCase);
                    var documentFullPath = sch.GetFilePath();
                    sheetsToKeepInCache.Add(documentFullPath);
                    sheetsToKeepInCacheStates[documentFullPath] = sch.State;
                }
            }

            // The out dictionary stays null when no sheet qualifies, so the return value and the
            // null check agree.
            return sheetsToKeepInCacheStates != null;
        }

        public void Dispose()
        {
            // Pending background closes and any load are cancelled before project data is closed
            // with the sheets to keep in cache.
            cancellationTokenSource?.Cancel();

            projectData.Close(sheetsToKeepInCache);

            // Marks the project disposed only if it had completed loading.
            UpdateProjectState(ProjectState.eCompleted, ProjectState.eDisposed);

            cancellationTokenSource?.Dispose();
            cancellationTokenSource = null;

            projectFilesWatcher?.Dispose();
            projectFilesWatcher = null;
            filesManager?.Dispose();
            filesManager = null;
        }

        public void AddDocumentToRebuild(string documentFullPath)
        {
            // Adding a path that is already present leaves a single entry.
            documentsToRebuildPaths.Add(documentFullPath);
        }

        public bool IsDocumentRebuildNeeded(string documentFullPath)
        {
            // True once per AddDocumentToRebuild; the call removes the path, so a second check
            // returns false.
            return documentsToRebuildPaths.Remove(documentFullPath);
        }

        public void ChangeProjectPath(string projectPath)
        {
            // Updates project data, project type and id generator to the new path, then restarts
            // the watcher so it follows that path.
            projectData.SetProjectFilePath(projectPath);
            projectData.Owner.ProjectType = ProjectUtils.GetProjectType(projectPath);
            idGenerator.ProjectFilePath = projectPath;
            InitProjectWatcher(projectPath);
        }
    }
}
