/*
 * Project container that forwards most document, violation and compile queries to the current
 * ProjectAdapter. It also keeps net colors, project variants, plugin unique id mappings and pre-
 * and post-compile notifications keyed by project version. Compilation work goes through a
 * BackgroundCompiler. The public Compile and MainCompile methods ask for work, then
 * WaitAndPopulate waits up to a minute for compilation data and fills the messages manager while
 * holding the compile lock. SetProjectAdapter has to run before any member that dereferences
 * ProjectAdapter. Once the state is eClosed, later state and compiler assignments are refused. A
 * DocumentActivated message subscription, removed on dispose, keeps the violation manager told
 * which document is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Sch.Base.Cache;
using Melnotro.Sch.Base.MessageBus;
using Melnotro.Sch.Base.MessageBus.Messages;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Compiler.NetColors;
using Melnotro.Sch.Compilation.Compiler.PluginsUtils;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.Interfaces.Editor;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using NLog;
using RT_ClientServerInterface;
using RT_ProductFeatureInterfaces;
using RT_SafeInterfaceList;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Compiler
{
    public class ProjectContainer : ProjectContainerBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Queues of actions to run before and after compilation. GetCompileNotificationsByType
        /// selects one by exact type, while HasAnyCompilationNotification and
        /// TakeCompilationNotifications select them by bits 1 and 2 of the type value.
        /// </summary>
        private readonly CompileNotifications preCompileNotifications;
        private readonly CompileNotifications postCompileNotifications;

        /// <summary>
        /// Null until TrySetBackgroundCompiler succeeds, and reset to null on explicit disposal.
        /// Every use goes through the null-conditional operator, so calls simply do nothing while
        /// it is null.
        /// </summary>
        private BackgroundCompiler backgroundCompiler;
        /// <summary>
        /// Once this is eClosed, TrySetBackgroundCompiler and TryUpdateProjectState both return
        /// false without changing anything, so eClosed cannot be left through this class.
        /// </summary>
        private ProjectState projectState;

        /// <summary>
        /// Makes Dispose run its body only once, whether it is reached from the finalizer or from
        /// an explicit call.
        /// </summary>
        private bool isDisposed;

        public override IReadOnlyList<ProjectVariant> Variants => projectVariantsContainer.Variants;
        public override ProjectVariantId CurrentProjectVariantId => projectVariantsContainer.CurrentProjectVariantId;

        public override bool IsProjectLoaded => projectState == ProjectState.eLoaded;

        public override ICompiler Compiler => backgroundCompiler;

        public override ProjectState ProjectState => projectState;
        public ProjectAdapter ProjectAdapter { get; private set; }
        /// <summary>
        /// Read by ForceCompilationOnMainThread and starts as false.
        /// </summary>
        public bool ForceMainThreadCompilation { get; set; } = false;

        public static void Init()
        {
        }

        /// <summary>
        /// Holds unique id mappings added by RegisterUniqueIdMappings until TakeUniqueIdMappingsMap
        /// takes them for a project version.
        /// </summary>
        private readonly CompilerPluginsDataStorage compilerPluginsDataStorage = new CompilerPluginsDataStorage();
        private readonly ProjectVariantsContainer projectVariantsContainer = new ProjectVariantsContainer();

        /// <summary>
        /// Net name to color values set through the net color methods.
        /// UpdateNetColorsCacheIfRequired passes them to the updater below.
        /// </summary>
        private readonly NetInfosContainer netInfosContainer = new NetInfosContainer();
        private readonly NetColorsCacheUpdater netColorsCacheUpdater = new NetColorsCacheUpdater();

        /// <summary>
        /// The same enabled flag is given to both notification queues. The message bus handler
        /// added here is removed again in Dispose.
        /// </summary>
        public ProjectContainer(bool compileNotificationsEnabled)
        {
            preCompileNotifications = new CompileNotifications(compileNotificationsEnabled);
            postCompileNotifications = new CompileNotifications(compileNotificationsEnabled);

            MessageBus<DocumentActivated>.Instance.MessageReceived += DocumentActivated;
        }

        /// <summary>
        /// Finalizer path: unsubscribes from the message bus but leaves the background compiler
        /// alone, since disposing is false.
        /// </summary>
        ~ProjectContainer()
        {
            Dispose(false);
        }

        /// <summary>
        /// The bus handler is removed on both paths. Only explicit disposal stops the background
        /// compiler, disposes it and drops the reference, in that order. The flag is set before the
        /// base class runs its own disposal.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposed) return;

            MessageBus<DocumentActivated>.Instance.MessageReceived -= DocumentActivated;

            if (isDisposing)
            {
                backgroundCompiler?.Stop();
                backgroundCompiler?.Dispose();
                backgroundCompiler = null;
            }

            isDisposed = true;

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Passes the activated document's full path to the violation manager. Does nothing while
        /// no adapter has been set.
        /// </summary>
        private void DocumentActivated(object sender, DocumentActivated documentActivatedMsg)
        {
            this.ProjectAdapter?.ViolationManager.DocumentChanged(documentActivatedMsg.DocumentFullPath);
        }

        /// <summary>
        /// When the project is closed, returns false and keeps the current compiler. Otherwise it
        /// replaces the reference without stopping or disposing any previous compiler.
        /// </summary>
        public bool TrySetBackgroundCompiler(BackgroundCompiler backgroundCompiler)
        {
            if (projectState == ProjectState.eClosed) return false;

            this.backgroundCompiler = backgroundCompiler;

            return true;
        }

        /// <summary>
        /// The content-changed call for eLoaded happens before the closed check. It is therefore
        /// sent even when the state change itself is refused and false is returned.
        /// </summary>
        public bool TryUpdateProjectState(ProjectState newProjectState)
        {
            if (newProjectState == ProjectState.eLoaded)
            {
                ProjectWatcher.GetProjectData().ProjectContentChanged(true);
            }

            if (projectState == ProjectState.eClosed) return false;

            this.projectState = newProjectState;

            return true;
        }

        /// <summary>
        /// Removes the previous adapter's documents provider by its project path, then registers
        /// the new adapter's logical, logical-by-unique-id and physical document getters under the
        /// new path. Only after that is the adapter stored. The argument is dereferenced, so it
        /// must not be null. If the path is the same, it is unregistered and then registered again.
        /// </summary>
        public void SetProjectAdapter(ProjectAdapter project)
        {
            var projectReference = IoCProvider.Resolve<IProjectReference>();

            if (ProjectAdapter != null)
            {
                projectReference.UnregisterDocumentsProvider(ProjectAdapter.ProjectData.ProjectFilePath);
            }

            var projectPath = project.ProjectData.ProjectFilePath;

            projectReference.RegisterDocumentLogicalGetter(projectPath, project.GetDocumentLogicalAdapter);
            projectReference.RegisterDocumentLogicalByUniqueIdGetter(projectPath, project.GetDocumentLogicalAdapterByUniqueId);
            projectReference.RegisterDocumentPhysicalGetter(projectPath, project.GetDocumentPhysicalAdapter);

            ProjectAdapter = project;
        }

        public void EnableCompileNotifications()
        {
            preCompileNotifications.Enable();
            postCompileNotifications.Enable();
        }

        public void InitNetInfosContainer(IReadOnlyDictionary<string, uint> netInfos)
        {
            netInfosContainer.Init(netInfos);
        }

        /// <summary>
        /// Gives the updater the current net colors together with the adapter's compiled data and
        /// project data. It can run on a thread-pool thread when called through
        /// NetInfosContainerChanged.
        /// </summary>
        public void UpdateNetColorsCacheIfRequired()
        {
            netColorsCacheUpdater.Execute(netInfosContainer.GetNetInfos(), ProjectAdapter.CompiledData, ProjectAdapter.ProjectData);
        }

        public void SetCurrentProjectVariant(IProjectVariant currentProjectVariant)
        {
            projectVariantsContainer.SetCurrentProjectVariant(currentProjectVariant);
        }

        /// <summary>
        /// Re-applies the current variants with compilation requested. This recreates part
        /// definitions from the library cache and asks the background compiler to compile.
        /// </summary>
        public void LibrarySourceChanged()
        {
            if (NeedsVariationUpdate())
            {
                SetProjectVariants(Variants, true);
            }
        }

        /// <summary>
        /// Returns false when there are no variants, through the trailing ?? false. Only alternate
        /// part variations are examined.
        /// </summary>
        private bool NeedsVariationUpdate()
        {
            // If some variation is linked to vault and does not have part definition assigned then we need a reload.
            return Variants?
                       .SelectMany(v => v.GetVariationsByKind(TVariationKind.eKind_AlternatePart))
                       .Any(v => v.AlternateLibraryLink.IsLinkedToVault() && v.PartDefinition == null) ?? false;
        }

        /// <summary>
        /// Writes the structure only for a logical project whose watcher reports completion.
        /// Otherwise the call does nothing.
        /// </summary>
        public void WriteProjectStructure()
        {
            if (ProjectWatcher.IsCompleted() && ProjectType == ProjectType.Logical)
            {
                var projectData = ProjectAdapter.ProjectData;

                ProjectStructureWriter.Write(ProjectAdapter.ProjectStructure, projectData.Schematics, projectData.ProjectFilePath);
            }
        }

        public override IDocument GetPhysicalDocument(int index)
        {
            return ProjectAdapter.GetPhysicalDocument(index);
        }

        public override int GetPhysicalDocumentsCount()
        {
            return ProjectAdapter.GetPhysicalDocumentsCount();
        }

        public override IDocument GetTopLevelLogicalDocument()
        {
            return ProjectAdapter.GetTopLevelLogicalDocument();
        }

        public override IDocument GetTopLevelPhysicalDocument()
        {
            return ProjectAdapter.GetTopLevelPhysicalDocument();
        }

        public override IDocument GetDocumentFlattened()
        {
            return ProjectAdapter.GetDocumentFlattened();
        }

        /// <summary>
        /// Blocks for up to one minute until compilation data is available, so the count reflects a
        /// finished compilation.
        /// </summary>
        public override int GetViolationsCount()
        {
            EnsureFirstCompilationFinished();

            return ProjectAdapter.GetViolationsCount();
        }

        /// <summary>
        /// Waits in the same way as GetViolationsCount before reading the violation at the index.
        /// </summary>
        public override IViolation GetViolation(int index)
        {
            EnsureFirstCompilationFinished();

            return ProjectAdapter.GetViolation(index);
        }

        public override void ClearViolations()
        {
            ProjectAdapter.ClearViolations();
        }

        public override IDocument GetDocumentByPath(string documentPath)
        {
            return ProjectAdapter.GetDocumentByPath(documentPath);
        }

        /// <summary>
        /// Calls the private Compile with forceCompile false, so the background compiler is never
        /// asked to compile from here. At most, an unloaded project is activated. The result is
        /// always true, because the private Compile only returns true.
        /// </summary>
        public override bool Compile(bool populateMessagesManager)
        {
            Logger.Trace("(V{0}) ProjectContainer.Compile ({1} - PopulateMessagesManager:{2})", ProjectAdapter.ProjectData.Version, ProjectAdapter.ProjectData.ProjectFilePath, populateMessagesManager);

            bool shouldPopulate;
            var result = Compile(populateMessagesManager, false, out shouldPopulate);

            WaitAndPopulate(shouldPopulate, populateMessagesManager);

            return result;
        }

        /// <summary>
        /// Updates cross references only when automatic cross references are enabled and the
        /// resolved external data access also implements IExternalDataAccessExt. Otherwise it does
        /// nothing.
        /// </summary>
        public override void AddMissingAutoCrossRefs()
        {
            Logger.Trace("(V{0}) ProjectContainer.AddMissingAutoCrossRefs", ProjectAdapter.ProjectData.Version);

            if (IoCProvider.Resolve<ISchematicFeatures>().UseAutomaticCrossReferences() && 
                IoCProvider.Resolve<IExternalDataAccess>() is IExternalDataAccessExt dataAccessExt)
            {
                dataAccessExt.UpdateCrossReferencesIfRequired(ProjectAdapter.CompiledData);
            }
        }

        public override IDocument GetScrapDocument(string documentPath)
        {
            return ProjectAdapter.GetScrapDocument(documentPath);
        }

        public override TFlattenMode GetHierarchyModeForCompile()
        {
            return ProjectAdapter.GetHierarchyModeForCompile();
        }

        public override bool IsInCompilationState()
        {
            return ProjectAdapter.IsInCompilationState();
        }

        public override bool NeedsCompile()
        {
            return ProjectAdapter.NeedsCompile();
        }

        public override IDocument GetDocumentByDocumentId(string documentId)
        {
            return ProjectAdapter.GetDocumentByDocumentId(documentId);
        }

        /// <summary>
        /// After recoloring, schedules a net colors cache refresh on the thread pool without
        /// waiting for it.
        /// </summary>
        public override void SetConnectedNetsColor(INet net, uint color)
        {
            ProjectAdapter.SetConnectedNetsColor(net, color);

            NetInfosContainerChanged();
        }

        public override void SetConnectedNetsColor(ISafeInterfaceList nets, uint color)
        {
            ProjectAdapter.SetConnectedNetsColor(nets, color);

            NetInfosContainerChanged();
        }

        public override IDocument GetDocumentByName(string documentName)
        {
            return ProjectAdapter.GetDocumentByName(documentName);
        }

        /// <summary>
        /// In specific mode, a logical adapter document compiles itself. A schematic document of
        /// another kind is mapped to its logical adapter by full path. If that adapter is missing,
        /// or in any other mode, the result stays null and the whole project is compiled. Example:
        /// eCompileMode_Specific with a schematic whose path has no logical adapter falls back to
        /// Compile(true, forceCompile). On the specific-document path shouldPopulate stays false,
        /// so WaitAndPopulate only waits and briefly takes the lock.
        /// </summary>
        public override bool MainCompile(TCompileMode compileMode, IDocument specificDocument, bool forceCompile, bool showMessagePanel)
        {
            Logger.Trace("(V{0}) ProjectContainer.MainCompile ({1} - CompileMode:{2}, SpecificDocument:{3}, ForceCompile:{4}, ShowMessagePanel:{5})", ProjectAdapter.ProjectData.Version, ProjectAdapter.ProjectData.ProjectFilePath, compileMode, specificDocument, forceCompile, showMessagePanel);

            bool? result = null;
            bool shouldPopulate = false;

            if (specificDocument != null && compileMode == TCompileMode.eCompileMode_Specific)
            {
                if (specificDocument is DocumentLogicalAdapter)
                {
                    result = specificDocument.DM_Compile();
                }
                else if (specificDocument.DM_ObjectKind() == TWorkspaceObjectId.eWSO_DocSchematic)
                {
                    var docAdapter = ProjectAdapter.GetDocumentLogicalAdapter(specificDocument.DM_FullPath());
                    if (docAdapter != null)
                    {
                        result = docAdapter.DM_Compile();
                    }
                }
            }
            
            if(result == null)
            {
                result = Compile(true, forceCompile, out shouldPopulate);
            }

            WaitAndPopulate(shouldPopulate, true, showMessagePanel);

            // Safe to unwrap, since result is either set by a document compile or by the project
            // Compile fallback.
            return result.Value;
        }

        public override void SetErrorLevels(TErrorKind errorKind, TErrorLevel errorLevel)
        {
            ProjectAdapter.SetErrorLevels(errorKind, errorLevel);
        }

        public override void SetErrorLevelsForConnections(TConnectionCode row, TConnectionCode column, TErrorLevel errorLevel)
        {
            ProjectAdapter.SetErrorLevelsForConnections(row, column, errorLevel);
        }

        /// <summary>
        /// Suspends continuous compilation for the project file path reported by the watcher.
        /// Whether it succeeded is left to the compilation controller.
        /// </summary>
        public override bool SuspendContinuousCompilation()
        {
            return IoCProvider.Resolve<ICompilationController>().SuspendCompilation(ProjectWatcher.GetProjectData().ProjectFilePath);
        }

        public override bool ResumeContinuousCompilation()
        {
            return IoCProvider.Resolve<ICompilationController>().ResumeCompilation(ProjectWatcher.GetProjectData().ProjectFilePath);
        }

        public override uint GetNetColorByName(string netName)
        {
            return netInfosContainer.GetNetColorByName(netName);
        }

        /// <summary>
        /// Unlike ClearAllNetColors and SetConnectedNetsColor, this does not schedule a net colors
        /// cache refresh.
        /// </summary>
        public override void SetNetColorByName(string netName, uint color)
        {
            netInfosContainer.SetNetColorByName(netName, color);
        }

        public override void ClearAllNetColors()
        {
            netInfosContainer.ClearAllNetColors();

            NetInfosContainerChanged();
        }

        public override int GetNetInfosToExportCount()
        {
            return netInfosContainer.GetNetInfosToExportCount();
        }

        public override string GetNetInfoToExport(int index)
        {
            return netInfosContainer.GetNetInfoToExport(index);
        }

        public override IVirtualParametersManager GetVirtualParametersManager()
        {
            return ProjectWatcher.VirtualParametersManager;
        }

        /// <summary>
        /// Recomputes the numbering on every call. It uses the project document order, the
        /// schematic id to path map, the structure's schematic entries, the top schematic, the
        /// schematics off the main path, and the update rule. It returns the per-sheet numbering
        /// together with the total sheet count.
        /// </summary>
        public override IAutomaticSheetsNumbers GetAutomaticSheetsNumbers()
        {
            var projectData = ProjectAdapter.ProjectData;
            var projectStructure = ProjectAdapter.ProjectStructure;

            var sheetNumberResolver = SheetNumberingResolver.CollectSheetNumbers(projectData.ProjectDocumentsOrder,
                projectData.GetSchematicIdToFilePath(),
                projectStructure.SchematicEntries,
                projectStructure.TopSchematicId,
                projectStructure.NoMainPathSchematicsIds,
                projectData.SheetNumberCanBeUpdated);

            return new AutomaticSheetsNumbers(sheetNumberResolver.GetSheetNumbering(), sheetNumberResolver.GetTotalSheetsNumber());
        }

        public override bool ForceCompilationOnMainThread()
        {
            return ForceMainThreadCompilation;
        }

        /// <summary>
        /// Waits up to one minute for compilation data of the project the watcher currently
        /// reports.
        /// </summary>
        private void EnsureFirstCompilationFinished()
        {
            var projectData = ProjectWatcher.GetProjectData();
            projectData.Synchronization.WaitForCompilationData(TimeSpan.FromMinutes(1));
        }

        /// <summary>
        /// With forceCompile set, asks the background compiler to compile if needed, passing the
        /// populate flag for both of its arguments. If the project is not loaded yet, it is
        /// activated through the dynamic compilator. shouldPopulate is always set to true and the
        /// return value is always true.
        /// </summary>
        private bool Compile(bool populateMessagesManager, bool forceCompile, out bool shouldPopulate)
        {
            Logger.Info("(V{0}) ProjectContainer.Compile ({1} - PopulateMessagesManager:{2}, ForceCompile:{3})", ProjectAdapter.ProjectData.Version, ProjectAdapter.ProjectData.ProjectFilePath, populateMessagesManager, forceCompile);

            shouldPopulate = true;

            if (forceCompile)
            {
                backgroundCompiler?.CompileIfNeeded(populateMessagesManager, populateMessagesManager);
            }

            if (projectState != ProjectState.eLoaded)
            {
                IoCProvider.Resolve<ISchDynamicCompilatorExt>().ProjectActivate(ProjectAdapter.ProjectData.ProjectFilePath);
            }

            return true;
        }

        /// <summary>
        /// First waits up to one minute for compilation data, then takes the named compile lock.
        /// Messages are populated only when both flags are true. The finally block releases the
        /// lock even if populating throws.
        /// </summary>
        private void WaitAndPopulate(bool shouldPopulate, bool populateMessagesManager = true, bool showMessagePanel = true)
        {
            var projectData = ProjectWatcher.GetProjectData();

            projectData.Synchronization.WaitForCompilationData(TimeSpan.FromMinutes(1));
            projectData.Synchronization.GetCompileLock("Project.Compile");

            try
            {
                if (shouldPopulate & populateMessagesManager)
                {
                    ProjectAdapter.PopulateMessagesManager(showMessagePanel);
                }
            }
            finally
            {
                projectData.Synchronization.ReleaseCompileLock();
            }
        }

        /// <summary>
        /// Fire-and-forget refresh: the task is not awaited, so the caller returns before the cache
        /// has been updated.
        /// </summary>
        private void NetInfosContainerChanged()
        {
            Task.Run(() => UpdateNetColorsCacheIfRequired());
        }

        /// <summary>
        /// The action is added under its project version and action id. The id defaults to
        /// InvalidActionId when none is given. A type other than exactly pre or post throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override void RegisterCompilationNotification(Action action, int projectVersion, CompileNotificationType type, ActionId actionId = ActionId.InvalidActionId)
        {
            Logger.Info("(V{0}) {1} notification register: {2}", projectVersion, type, actionId);

            GetCompileNotificationsByType(type).Add(action, projectVersion, actionId);
        }

        /// <summary>
        /// Requires a real action id, throwing ArgumentException for InvalidActionId. Uses Update
        /// rather than Add on the chosen queue.
        /// </summary>
        public void RegisterUniqueCompilationNotification(Action action, int projectVersion, CompileNotificationType type, ActionId actionId)
        {
            if (actionId == ActionId.InvalidActionId)
            {
                throw new ArgumentException(@"Illegal ActionID");
            }

            Logger.Info("(V{0}) Unique {1} notification register: {2}", projectVersion, type, actionId);

            GetCompileNotificationsByType(type).Update(action, projectVersion, actionId);
        }

        /// <summary>
        /// Bit 1 of the type checks the pre queue and bit 2 the post queue. Because &amp;&amp;
        /// binds tighter than ||, a value of 3 reports true if either queue has actions for the
        /// version.
        /// </summary>
        public bool HasAnyCompilationNotification(int projectVersion, CompileNotificationType type)
        {
            return ((int)type & 1) == 1 && preCompileNotifications.HasAny(projectVersion) || ((int)type & 2) == 2 && postCompileNotifications.HasAny(projectVersion);
        }

        /// <summary>
        /// Each selected queue's Take is called here, pre before post. The concatenated result
        /// lists pre-compile actions ahead of post-compile ones. Unlike registration, a combined
        /// type value is accepted.
        /// </summary>
        public IEnumerable<Action> TakeCompilationNotifications(int projectVersion, CompileNotificationType type)
        {
            IEnumerable<Action> notifications = Enumerable.Empty<Action>();

            if (((int)type & 1) == 1)
            {
                notifications = notifications.Concat(preCompileNotifications.Take(projectVersion));
            }
            if (((int)type & 2) == 2)
            {
                notifications = notifications.Concat(postCompileNotifications.Take(projectVersion));
            }

            return notifications;
        }

        public override void RegisterUniqueIdMappings(IEnumerable<(int, string, IReadOnlyList<UniqueIdMappingInfo>)> uniqueIdMappings)
        {
            compilerPluginsDataStorage.AddUniqueIdMappings(uniqueIdMappings);
        }

        /// <summary>
        /// Hands over the unique id mappings stored for the given project version.
        /// </summary>
        public IReadOnlyDictionary<string, IReadOnlyList<UniqueIdMappingInfo>> TakeUniqueIdMappingsMap(int projectVersion)
        {
            return compilerPluginsDataStorage.TakeUniqueIdMappings(projectVersion);
        }

        public override void ExecuteUsingSchematicBuilder(string schematicFilePath, Action<SchematicBuilder> action)
        {
            ProjectWatcher.ExecuteUsingSchematicBuilder(schematicFilePath, action);
        }

        public override IGetObjectsByPhysicalName GetObjectsByPhysicalNameProvider()
        {
            return ProjectAdapter;
        }

        /// <summary>
        /// Keeps the current variant by matching its description against the new list. The null
        /// path makes the other overload fall back to the watcher's project file path.
        /// </summary>
        public override void SetProjectVariants(IReadOnlyList<ProjectVariant> variants, bool requestCompilation)
        {
            SetProjectVariants(variants, CurrentProjectVariantId.Description, null, requestCompilation);
        }

        /// <summary>
        /// Starts from NoVariations. When a name is given, the first variant whose description
        /// matches it ignoring case is chosen, e.g. "variant a" matches "Variant A", and
        /// ProjectVariantChanged is raised for it. If nothing matches, the selection falls back to
        /// NoVariations without raising the event. The variants are stored before part definitions
        /// are created from the library cache. Compilation is requested only when asked for.
        /// </summary>
        public void SetProjectVariants(IReadOnlyList<ProjectVariant> variants, string currentProjectVariant, string projectPath, bool requestCompilation)
        {
            var currentProjectVariantId = ProjectVariantId.NoVariations;

            if (!string.IsNullOrEmpty(currentProjectVariant))
            {
                var projectVariant = variants.FirstOrDefault(v => v.Description.Equals(currentProjectVariant, StringComparison.OrdinalIgnoreCase));

                if (projectVariant != null)
                {
                    currentProjectVariantId = projectVariant.Id;

                    ProjectVariantChanged.Trigger(this, projectPath ?? ProjectWatcher.GetProjectData().ProjectFilePath, projectVariant.UniqueId, projectVariant.Description);
                }
            }

            projectVariantsContainer.SetProjectVariants(variants, currentProjectVariantId);
            ProjectVariantUtils.CreatePartDefinitionsForVariations(variants, LibraryCache);

            if (requestCompilation)
            {
                backgroundCompiler?.RequestCompilation("PC.ProjectVariantsChanged");
            }
        }

        /// <summary>
        /// Accepts only the exact pre or post type. Any other value, including a combination of the
        /// two, throws ArgumentOutOfRangeException.
        /// </summary>
        private CompileNotifications GetCompileNotificationsByType(CompileNotificationType type)
        {
            switch (type)
            {
                case CompileNotificationType.PreCompileNotification:
                    return preCompileNotifications;
                case CompileNotificationType.PostCompileNotification:
                    return postCompileNotifications;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
