/*
 * Exposes one compiled schematic project to the workspace's unified data model as documents, nets,
 * buses, harnesses, components, parts, sheet symbols, harness connectors, blankets and violations.
 * Document adapters are built lazily on first access through a DocumentAdaptersCollection. The
 * object adapters start as empty collections and are filled only by DoCompile, which creates the
 * flattened document adapter, runs a UDMModelBuilder and copies each collector's results into
 * fields. The flattened adapter also acts as the compiled flag read by IsFlattened, NeedsCompile
 * and NotificationProcess. Violation queries first start the project validator with this adapter's
 * own error options and a flag telling whether those options changed since the last start.
 */
using Melnotro.Sch.Compilation.Adapters.Collectors;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Compiler;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Debug;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Verification;
using Melnotro.Sch.Interfaces.Core;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Verification;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using NLog;
using RT_ClientServerInterface;
using RT_Workspace;
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// Implements methods from UDM interface related to project (IProject)
    /// Methods not marked as not supported has implementation in scope of UDM schematic part.
    /// More accurately:
    ///     * IProject, IViolationsContainer, ISchIRStatus - UDM schematic PCB integration 
    /// </summary>
    public class ProjectAdapter : IProjectAdapter, IGetObjectsByPhysicalName
    {
        /// <summary>
        /// Created in the constructor with this project. The validator fills it, and
        /// GetViolationsCount, GetViolation and PopulateMessagesManager read from it.
        /// </summary>
        private readonly ViolationManager.ViolationManager violationManager;
        /// <summary>
        /// Assigned only at the end of DoCompile, so GetConnectionLinkOccurrences must be called
        /// only after compilation has completed.
        /// </summary>
        private ObjectsOccurrencesCollector objectsOccurrencesCollector;
        /// <summary>
        /// Cached by GetNetColorsProvider on the first lookup that finds a project; while none is
        /// found it stays null and the lookup is repeated on every call.
        /// </summary>
        private Func<string, uint> netColorsProvider;

        #region Implementation bits

        /// <inheritdoc />
        public CompiledData CompiledData { get; }
        /// <inheritdoc />
        public ProjectData ProjectData { get; }
        /// <inheritdoc />
        public ProjectStructure ProjectStructure => CompiledData.ProjectStructure;
        /// <inheritdoc />
        public ProjectHierarchies ProjectHierarchies => CompiledData.Hierarchies;
        /// <inheritdoc />
        public Data.Project.Project.ProjectOptions ProjectOptions => CompiledData.ProjectOptions;
        /// <inheritdoc />
        public Annotations Annotations => CompiledData.Annotations;
        /// <inheritdoc />
        public IOriginalProjectProvider OrigProjectProvider => CompiledData.OrigProjectProvider;

        /// <summary>
        /// Independent of ProjectData.Version, which is the value the log messages and change
        /// notifications use.
        /// </summary>
        public int Version { get; set; }

        /// <inheritdoc />
        public IViolationManager ViolationManager => violationManager;
        /// <inheritdoc />
        public ISchematicsCollection Schematics => ProjectData.Schematics;

        /// <summary>
        /// Allows to lazy create <see cref="DocumentAdaptersCollection"/> which reads a lot of information.
        /// </summary>
        private readonly Lazy<DocumentAdaptersCollection> documents;

        #endregion

        #region UDM bits

        // Important part is that Flattened doc adapter is created during the project compilation.


        // * IProject, IViolationsContainer, ISchIRStatus - UDM schematic PCB integration 

        // Caching
        private DocumentFlattenedAdapter documentFlattenedAdapter;

        /// <summary>
        /// Every adapter collection starts empty, so the getters return empty results before
        /// DoCompile; DoCompile then replaces each field wholesale with its collector's result.
        /// </summary>
        private IReadOnlyList<ComponentAdapter> componentAdapters = new List<ComponentAdapter>();
        /// <summary>
        /// Keyed by part occurrence id; NotificationProcess uses it to turn added and updated ids
        /// from a comparison result into component adapters.
        /// </summary>
        private IReadOnlyDictionary<Layer3Id, ComponentAdapter> componentAdaptersMap = new Dictionary<Layer3Id, ComponentAdapter>();
        private IReadOnlyList<PartAdapter> partAdapters = new List<PartAdapter>();

        /// <summary>
        /// Holds all nets of the project; GetNetAdapter returns null for an id that is not here.
        /// </summary>
        private IReadOnlyDictionary<Layer3Id, NetAdapter> netAdapters = new Dictionary<Layer3Id, NetAdapter>();
        /// <summary>
        /// Nets grouped per schematic occurrence (document id plus hierarchy path), so the same
        /// sheet placed twice has two separate entries.
        /// </summary>
        private IReadOnlyDictionary<HierarchyObjId, Dictionary<Layer3Id, NetAdapter>> schematicHIdToNetsDictionary =
            new Dictionary<HierarchyObjId, Dictionary<Layer3Id, NetAdapter>>();
        /// <summary>
        /// Maps a net id to a list of net adapters, read only through TryGetLocalNets.
        /// </summary>
        private IReadOnlyDictionary<Layer3Id, List<NetAdapter>> globalToLocalNetAdapters = new Dictionary<Layer3Id, List<NetAdapter>>();
        /// <summary>
        /// Read through GetBusAdapters for the whole project and GetBusesList for one occurrence.
        /// </summary>
        private IReadOnlyList<BusAdapter> busAdapters = new List<BusAdapter>();
        private IReadOnlyDictionary<HierarchyObjId, List<BusAdapter>> schematicHIdToBusesList = new Dictionary<HierarchyObjId, List<BusAdapter>>();
        /// <summary>
        /// Read through GetHarnessNetAdapters for the whole project and GetHarnessNetsList for one
        /// occurrence.
        /// </summary>
        private IReadOnlyList<HarnessNetAdapter> harnessNetAdapters = new List<HarnessNetAdapter>();
        private IReadOnlyDictionary<HierarchyObjId, List<HarnessNetAdapter>> schematicHIdToHarnessNetsList =
            new Dictionary<HierarchyObjId, List<HarnessNetAdapter>>();

        /// <summary>
        /// Project-wide net items, exposed only as an enumeration of values.
        /// </summary>
        private IReadOnlyDictionary<Layer3Id, NetItemAdapter> netItemAdapters = new Dictionary<Layer3Id, NetItemAdapter>();
        /// <summary>
        /// Two parallel per-occurrence maps are kept: current net items and removed net items, both
        /// filled from the same collector.
        /// </summary>
        private IReadOnlyDictionary<HierarchyObjId, IDMObjectsList> schematicHIdToNetItemsList =
            new Dictionary<HierarchyObjId, IDMObjectsList>();
        private IReadOnlyDictionary<HierarchyObjId, IDMObjectsList> schematicHIdToRemovedNetItemsList =
            new Dictionary<HierarchyObjId, IDMObjectsList>();

        // Sheet symbols
        private IReadOnlyDictionary<ChannelHierarchyObjId, SheetSymbolAdapter> sheetSymbolAdapters =
            new Dictionary<ChannelHierarchyObjId, SheetSymbolAdapter>();
        /// <summary>
        /// Sheet symbols listed per schematic occurrence that contains them.
        /// </summary>
        private IReadOnlyDictionary<HierarchyObjId, List<SheetSymbolAdapter>> schematicHIdToSheetSymbolsList =
            new Dictionary<HierarchyObjId, List<SheetSymbolAdapter>>();

        /// <summary>
        /// Harness connectors keyed by their own occurrence id; the next map groups them per
        /// schematic occurrence.
        /// </summary>
        private IReadOnlyDictionary<HierarchyObjId, HarnessConnectorAdapter> harnessConnectorAdapters =
            new Dictionary<HierarchyObjId, HarnessConnectorAdapter>();
        private IReadOnlyDictionary<HierarchyObjId, List<HarnessConnectorAdapter>> schematicHIdToHarnessConnectorsList =
            new Dictionary<HierarchyObjId, List<HarnessConnectorAdapter>>();

        // Blankets
        private IReadOnlyList<BlanketAdapter> blanketAdapters = new List<BlanketAdapter>();
        /// <summary>
        /// Blankets per schematic occurrence, read through GetBlanketsList.
        /// </summary>
        private IReadOnlyDictionary<HierarchyObjId, List<BlanketAdapter>> schematicHIdToBlanketsList = new Dictionary<HierarchyObjId, List<BlanketAdapter>>();


        // Compilation state
        private volatile bool isInCompilationState;

        // Options
        private readonly Data.Project.Project.ERCConnectionMatrix ercConnectionMatrix;
        /// <summary>
        /// This and the connection matrix are new instances built in the constructor from the
        /// compiled options; SetErrorLevels and SetErrorLevelsForConnections change these instances
        /// only.
        /// </summary>
        private readonly Data.Project.Project.ErrorReportingOptions errorReportingOptions;
        /// <summary>
        /// Set by the two error-level setters and cleared right after each validator start, so one
        /// change is passed to the validator once.
        /// </summary>
        private bool wereErrorLevelsModified;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Requires non-null compiled data; nothing is compiled or read from documents here, only
        /// the lazy document collection and option instances are prepared.
        /// </summary>
        public ProjectAdapter(CompiledData compiledData)
        {
            CompiledData = compiledData ?? throw new ArgumentNullException(nameof(compiledData));
            ProjectData = compiledData.Project;
            // Passes this adapter so the violation manager can reach the project it reports on.
            violationManager = new ViolationManager.ViolationManager(this);
            // The collection is built on the first access to documents.Value; Lazy's default mode
            // runs the factory once even if several threads ask at the same time.
            documents = new Lazy<DocumentAdaptersCollection>(() => new DocumentAdaptersCollection(ProjectData, ProjectHierarchies, this));
            ercConnectionMatrix = new Data.Project.Project.ERCConnectionMatrix(CompiledData.ProjectOptions.ERCConnectionMatrix as Data.Project.Project.ERCConnectionMatrix);
            errorReportingOptions = new Data.Project.Project.ErrorReportingOptions(compiledData.ProjectOptions.ErrorReporting as Data.Project.Project.ErrorReportingOptions);
            // Starts false, so the first validator start is not told of any option change.
            wereErrorLevelsModified = false;
        }

        /// <summary>
        /// True once DoCompile has assigned the flattened document adapter; NeedsCompile returns
        /// the opposite.
        /// </summary>
        public bool IsFlattened()
        {
            return documentFlattenedAdapter != null;
        }

        public IReadOnlyList<PartAdapter> GetPartAdapters() => partAdapters;
        public IReadOnlyList<ComponentAdapter> GetComponentAdapters() => componentAdapters;

        /// <summary>
        /// TryGetValue leaves the out value at null when the id is unknown, so a missing net gives
        /// null rather than an exception.
        /// </summary>
        public NetAdapter GetNetAdapter(Layer3Id netAdapterId)
        {
            netAdapters.TryGetValue(netAdapterId, out var netAdapter);
            return netAdapter;
        }
        public IEnumerable<NetAdapter> GetNetAdapters() => netAdapters.Values;
        public IReadOnlyDictionary<Layer3Id, NetAdapter> GetNetsDictionary() => netAdapters;
        /// <summary>
        /// Never returns null: an unknown occurrence gives the shared empty dictionary.
        /// </summary>
        public IReadOnlyDictionary<Layer3Id, NetAdapter> GetNetsDictionary(HierarchyObjId schematicHId)
        {
            schematicHIdToNetsDictionary.TryGetValue(schematicHId, out var nets);
            return nets ?? EmptyNetsDictionary;
        }

        /// <summary>
        /// One shared empty result for all misses, so a lookup for an unknown occurrence allocates
        /// nothing.
        /// </summary>
        private static readonly Dictionary<Layer3Id, NetAdapter> EmptyNetsDictionary = new Dictionary<Layer3Id, NetAdapter>();

        public IReadOnlyList<BusAdapter> GetBusAdapters() => busAdapters;
        /// <summary>
        /// Like GetNetsDictionary, an unknown occurrence gives an empty list, never null.
        /// </summary>
        public IReadOnlyList<BusAdapter> GetBusesList(HierarchyObjId schematicHId)
        {
            schematicHIdToBusesList.TryGetValue(schematicHId, out var busesList);
            return busesList ?? EmptyBusesList;
        }

        /// <summary>
        /// Shared empty result for every occurrence without buses.
        /// </summary>
        private static readonly List<BusAdapter> EmptyBusesList = new List<BusAdapter>();

        public IReadOnlyList<HarnessNetAdapter> GetHarnessNetAdapters() => harnessNetAdapters;
        /// <summary>
        /// Unknown occurrences give the shared empty list.
        /// </summary>
        public IReadOnlyList<HarnessNetAdapter> GetHarnessNetsList(HierarchyObjId schematicHId)
        {
            schematicHIdToHarnessNetsList.TryGetValue(schematicHId, out var harnessNetsList);
            return harnessNetsList ?? EmptyHarnessNetsList;
        }

        /// <summary>
        /// Shared empty result for every occurrence without harness nets.
        /// </summary>
        private static readonly List<HarnessNetAdapter> EmptyHarnessNetsList = new List<HarnessNetAdapter>();


        public IEnumerable<NetItemAdapter> GetNetItemAdapters() => netItemAdapters.Values;
        /// <summary>
        /// Unknown occurrences give the shared empty list, never null.
        /// </summary>
        public IDMObjectsList GetNetItemsList(HierarchyObjId schematicHId)
        {
            schematicHIdToNetItemsList.TryGetValue(schematicHId, out var netItemsList);
            return netItemsList ?? EmptyNetItemsList;
        }
        /// <summary>
        /// Uses the same empty fallback as GetNetItemsList.
        /// </summary>
        public IDMObjectsList GetRemovedNetItemsList(HierarchyObjId schematicHId)
        {
            schematicHIdToRemovedNetItemsList.TryGetValue(schematicHId, out var removedNetItemsList);
            return removedNetItemsList ?? EmptyNetItemsList;
        }

        /// <summary>
        /// Single empty list returned by both net item lookups on a miss.
        /// </summary>
        private static readonly IDMObjectsList EmptyNetItemsList = new IDMObjectsList();

        public IEnumerable<SheetSymbolAdapter> GetSheetSymbolAdapters() => sheetSymbolAdapters.Values;
        /// <summary>
        /// Unknown occurrences give the shared empty list.
        /// </summary>
        public IReadOnlyList<SheetSymbolAdapter> GetSheetSymbolsList(HierarchyObjId schematicHId)
        {
            schematicHIdToSheetSymbolsList.TryGetValue(schematicHId, out var list);
            return list ?? EmptySheetSymbolsList;
        }

        /// <summary>
        /// Shared empty result for every occurrence without sheet symbols.
        /// </summary>
        private static readonly List<SheetSymbolAdapter> EmptySheetSymbolsList = new List<SheetSymbolAdapter>();

        public IEnumerable<HarnessConnectorAdapter> GetHarnessConnectorAdapters() => harnessConnectorAdapters.Values;
        /// <summary>
        /// Unknown occurrences give the shared empty list.
        /// </summary>
        public IReadOnlyList<HarnessConnectorAdapter> GetHarnessConnectorsList(HierarchyObjId schematicHId)
        {
            schematicHIdToHarnessConnectorsList.TryGetValue(schematicHId, out var list);
            return list ?? EmptyHarnessConnectorsList;
        }

        /// <summary>
        /// Shared empty result for every occurrence without harness connectors.
        /// </summary>
        private static readonly List<HarnessConnectorAdapter> EmptyHarnessConnectorsList = new List<HarnessConnectorAdapter>();

        public IReadOnlyList<BlanketAdapter> GetBlanketAdapters() => blanketAdapters;
        /// <summary>
        /// Unknown occurrences give the shared empty list.
        /// </summary>
        public IReadOnlyList<BlanketAdapter> GetBlanketsList(HierarchyObjId schematicHId)
        {
            schematicHIdToBlanketsList.TryGetValue(schematicHId, out var blanketsList);
            return blanketsList ?? EmptyBlanketsList;
        }

        /// <summary>
        /// Shared empty result for every occurrence without blankets.
        /// </summary>
        private static readonly List<BlanketAdapter> EmptyBlanketsList = new List<BlanketAdapter>();

        /// <summary>
        /// The first call to any document lookup builds the whole document collection; an unknown
        /// id gives null.
        /// </summary>
        public DocumentLogicalAdapter GetDocumentLogicalAdapter(Layer2Id docLogicalAdapterId)
        {
            documents.Value.DocumentsLogical.TryGetValue(docLogicalAdapterId, out var documentLogicalAdapter);
            return documentLogicalAdapter;
        }

        /// <summary>
        /// Null when no logical document has this path; GetDocumentByPath is the variant that never
        /// returns null.
        /// </summary>
        public DocumentLogicalAdapter GetDocumentLogicalAdapter(string docLogicalAdapterPath)
        {
            documents.Value.TryGetDocumentLogicalByPath(docLogicalAdapterPath, out var documentLogicalAdapter);
            return documentLogicalAdapter;
        }

        /// <summary>
        /// Null when no logical document has this unique id.
        /// </summary>
        public DocumentLogicalAdapter GetDocumentLogicalAdapterByUniqueId(string docLogicalAdapterUniqueId)
        {
            documents.Value.TryGetDocumentLogicalByUniqueId(docLogicalAdapterUniqueId, out var documentLogicalAdapter);
            return documentLogicalAdapter;
        }

        /// <summary>
        /// ToList builds a new list on every call, so callers get a snapshot they can keep.
        /// </summary>
        public IReadOnlyList<DocumentLogicalAdapter> GetDocumentLogicalAdapters()
        {
            return documents.Value.DocumentsLogical.Values.ToList();
        }

        /// <summary>
        /// Combines document id and hierarchy path into the occurrence key used by the other
        /// overload.
        /// </summary>
        public DocumentPhysicalAdapter GetDocumentPhysicalAdapter(Layer2Id docPhysicalAdapterId, HierarchyPath docPhysicalAdapterHierarchyPath)
        {
            HierarchyObjId docPhysicalAdapterHId = new HierarchyObjId(docPhysicalAdapterId, docPhysicalAdapterHierarchyPath);
            return GetDocumentPhysicalAdapter(docPhysicalAdapterHId);
        }

        /// <summary>
        /// Null when the occurrence is unknown.
        /// </summary>
        public DocumentPhysicalAdapter GetDocumentPhysicalAdapter(HierarchyObjId docPhysicalAdapterHId)
        {
            documents.Value.TryGetDocumentPhysical(docPhysicalAdapterHId, out var documentPhysicalAdapter);
            return documentPhysicalAdapter;
        }

        /// <summary>
        /// Two-step lookup: logical document by path, then its physical document by room name; an
        /// unknown path gives null without the second step.
        /// </summary>
        public DocumentPhysicalAdapter GetDocumentPhysicalAdapter(string docPhysicalAdapterPath, string docPhysicalAdapterPhysicalRoomName)
        {
            documents.Value.TryGetDocumentLogicalByPath(docPhysicalAdapterPath, out var logicalDoc);
            return logicalDoc?.GetDocumentPhysicalAdapter(docPhysicalAdapterPhysicalRoomName);
        }

        /// <summary>
        /// Returns the collection's own list, not a copy.
        /// </summary>
        public IReadOnlyList<DocumentPhysicalAdapter> GetDocumentPhysicalAdapters()
        {
            return documents.Value.DocumentsPhysical;
        }

        /// <summary>  
        /// Compile project and build IDM object from compiled UDM.
        /// </summary>
        public void DoCompile()
        {
            // Compiles once: after the flattened adapter exists, later calls return at once.
            if (documentFlattenedAdapter != null) return; // Compile once

            // We don't care if we are in "compile" mode just for checking or in "explore" mode, when user want to drill down in details.
            isInCompilationState = true;

            try
            {
                // Progress start and end are paired, the end in the finally block; both are
                // skipped when no debug access is available.
                DebugAdapter.Instance.Access?.ProgressStart(ProgressType.Compile);

                // Assigned before Build because the builder takes it; from here on NeedsCompile
                // reports false and GetDocumentFlattened returns it.
                documentFlattenedAdapter = new DocumentFlattenedAdapter(Layer3Id.Create(), this);

                // Collecting and compiling UDM model
                var udmModelBuilder = new AdaptersUtils.UDMModelBuilder(this, CompiledData, documentFlattenedAdapter, GetDocumentPhysicalAdapter);
                // Build fills the collectors read below; the Collect calls must come after it.
                udmModelBuilder.Build();

                // Each Collect call copies results from its own collector into fields and depends
                // on no other Collect call.
                CollectSheetSymbolAdapters(udmModelBuilder.SheetSymbolAdaptersCollector);
                CollectHarnessConnectorAdapters(udmModelBuilder.HarnessConnectorAdaptersCollector);
                CollectComponentAdapters(udmModelBuilder.ComponentAdaptersCollector);
                CollectNetItemAdapters(udmModelBuilder.NetItemAdaptersCollector);
                CollectNetAdapters(udmModelBuilder.NetAdaptersCollector);
                CollectBlanketAdapters(udmModelBuilder.BlanketAdaptersCollector);

                // Taken from the compiled data, not from the builder, and kept for
                // GetConnectionLinkOccurrences.
                objectsOccurrencesCollector = CompiledData.GetObjectsOccurrencesCollector();
            }
            finally
            {
                // No locks must be in Compile method
                isInCompilationState = false;

                // Runs even when building throws, so the compile progress is always closed.
                DebugAdapter.Instance.Access?.ProgressEnd(ProgressType.Compile);
            }
        }

        /// <summary>
        /// Replaces both the keyed map and the per-occurrence grouping together so they describe
        /// the same build.
        /// </summary>
        private void CollectSheetSymbolAdapters(SheetSymbolAdaptersCollector sheetSymbolAdaptersCollector)
        {
            sheetSymbolAdapters = sheetSymbolAdaptersCollector.GetSheetSymbolAdapters();
            schematicHIdToSheetSymbolsList = sheetSymbolAdaptersCollector.GetSchematicHIdToSheetSymbolsList();
        }

        private void CollectHarnessConnectorAdapters(HarnessConnectorAdaptersCollector harnessConnectorAdaptersCollector)
        {
            harnessConnectorAdapters = harnessConnectorAdaptersCollector.GetHarnessConnectorAdapters();
            schematicHIdToHarnessConnectorsList = harnessConnectorAdaptersCollector.GetSchematicHIdToHarnessConnectorsList();
        }

        /// <summary>
        /// Component list, id map and part list all come from the same collector, so
        /// NotificationProcess lookups match GetComponentAdapters.
        /// </summary>
        private void CollectComponentAdapters(ComponentAdaptersCollector componentAdaptersCollector)
        {
            componentAdapters = componentAdaptersCollector.GetComponentAdapters();
            componentAdaptersMap = componentAdaptersCollector.GetComponentAdaptersMap();
            partAdapters = componentAdaptersCollector.GetPartAdapters();
        }

        /// <summary>
        /// Fills the project-wide map and both per-occurrence lists, current and removed.
        /// </summary>
        private void CollectNetItemAdapters(NetItemAdaptersCollector netItemAdaptersCollector)
        {
            netItemAdapters = netItemAdaptersCollector.GetNetItemAdapters();
            schematicHIdToNetItemsList = netItemAdaptersCollector.GetSchematicHIdToNetItemsList();
            schematicHIdToRemovedNetItemsList = netItemAdaptersCollector.GetSchematicHIdToRemovedNetItemsList();
        }

        /// <summary>
        /// One collector supplies nets, the global-to-local net map, buses and harness nets.
        /// </summary>
        private void CollectNetAdapters(NetAdaptersCollector netAdaptersCollector)
        {
            netAdapters = netAdaptersCollector.GetNetAdapters();
            schematicHIdToNetsDictionary = netAdaptersCollector.GetSchematicHIdToNetsDictionary();

            globalToLocalNetAdapters = netAdaptersCollector.GetGlobalToLocalNetAdapters();

            busAdapters = netAdaptersCollector.GetBusAdapters();
            schematicHIdToBusesList = netAdaptersCollector.GetSchematicHIdToBusesList();

            harnessNetAdapters = netAdaptersCollector.GetHarnessNetAdapters();
            schematicHIdToHarnessNetsList = netAdaptersCollector.GetSchematicHIdToHarnessNetsList();
        }

        /// <summary>
        /// Replaces the blanket list and its per-occurrence grouping.
        /// </summary>
        private void CollectBlanketAdapters(BlanketAdaptersCollector blanketAdaptersCollector)
        {
            blanketAdapters = blanketAdaptersCollector.GetBlanketAdapters();
            schematicHIdToBlanketsList = blanketAdaptersCollector.GetSchematicHIdToBlanketsList();
        }

        /// <summary>
        /// Force IDM operations needed for project messages preparing.
        /// </summary>
        public void NotificationProcess(ComparisonResult result = null)
        {
            // Before DoCompile there is nothing to announce, so the method does nothing.
            if (documentFlattenedAdapter != null)
            {
                var projectPath = ProjectData.ProjectFilePath;
                // Resolved from the container on each call rather than held in a field.
                var udmModelChangeNotifier = IoCProvider.Resolve<IUDMModelChangeNotifier>();
                // The full flattened document and the violation manager are always sent; the
                // incremental part below is sent only when a comparison result is given.
                udmModelChangeNotifier.Notify(projectPath, ProjectData.Version, documentFlattenedAdapter, violationManager);

                if (result != null)
                {
                    var added = new List<RT_Workspace.IDMObject>();
                    var updated = new List<RT_Workspace.IDMObject>();
                    var removed = new List<IntPtr>();

                    // Ids that have no component adapter are skipped, so the added count can be
                    // lower than the number of ids in the result.
                    foreach (var partsOccurrencesId in result.AddedPartsOccurrencesIds)
                    {
                        if (componentAdaptersMap.TryGetValue(partsOccurrencesId, out var componentAdapter))
                        {
                            added.Add(componentAdapter);
                        }
                    }

                    // Same lookup as for added parts; unknown ids are skipped.
                    foreach (var partsOccurrencesId in result.UpdatedPartsOccurrencesIds)
                    {
                        if (componentAdaptersMap.TryGetValue(partsOccurrencesId, out var componentAdapter))
                        {
                            updated.Add(componentAdapter);
                        }
                    }
                    
                    foreach (var partsOccurrencesId in result.RemovedPartsOccurrencesIds)
                    {
                        // Removed ids are not looked up; each is sent as an IntPtr built from the
                        // id's GetHashCode value.
                        removed.Add(new IntPtr(partsOccurrencesId.GetHashCode()));
                    }

                    // Logged whenever a comparison result is given, even when all three counts are
                    // zero.
                    Logger.Info($"(V{ProjectData.Version}) Nofify UDM changes, A: {added.Count} / U: {updated.Count} / R: {removed.Count}");
                    // The second notification is sent only when at least one list is non-empty;
                    // for example A: 0 / U: 0 / R: 0 sends nothing.
                    if (added.Count != 0 || updated.Count != 0 || removed.Count != 0)
                    {
                        udmModelChangeNotifier.Notify(projectPath, ProjectData.Version, added, updated, removed);
                    }
                }
            }
        }

        public bool GetReportSuppressedErrorsInMessages()
        {
            return ProjectOptions.ReportSuppressedErrorsInMessages;
        }

        /// <summary>
        /// Null when the original project is not available.
        /// </summary>
        public Rt_UnifiedDataModel.IUnifiedDataModel GetDataModel()
        {
            return OrigProjectProvider.OriginalProject?.DM_DataModel();
        }

        public bool IsOneOfHierarchicalScopes()
        {
            // Decided only by the hierarchy mode stored in the compiled data.
            return Core.ProjectUtils.ProjectUtils.IsOneOfHierarchicalScopes(CompiledData.HierarchyMode);
        }

        #region IProject interface

        public RT_Workspace.IDocument GetPhysicalDocument(int index)
        {
            Logger.Trace("(V{1}) ProjectAdapter.GetPhysicalDocument (Index:{0})", index, ProjectData.Version);
            // Indexes the same list whose size GetPhysicalDocumentsCount returns, so valid indexes
            // run from zero to that count minus one.
            return documents.Value.DocumentsPhysical[index];
        }

        public int GetPhysicalDocumentsCount()
        {
            Logger.Trace("(V{0}) ProjectAdapter.GetPhysicalDocumentsCount", ProjectData.Version);
            return documents.Value.DocumentsPhysical.Count;
        }

        public RT_Workspace.IDocument GetTopLevelLogicalDocument()
        {
            Logger.Trace("(V{0}) ProjectAdapter.GetTopLevelLogicalDocument", ProjectData.Version);

            // Finds the top schematic's file path, then the logical document with that path; the
            // result is null when either step finds nothing.
            var schemPath = Schematics.Get(ProjectStructure.TopSchematicId)?.GetFilePath();
            documents.Value.TryGetDocumentLogicalByPath(schemPath, out var topLevelDoc);
            return topLevelDoc;
        }

        public RT_Workspace.IDocument GetTopLevelPhysicalDocument()
        {
            Logger.Trace("(V{0}) ProjectAdapter.GetTopLevelPhysicalDocument", ProjectData.Version);

            // The top physical document is the top schematic at the empty hierarchy path, that is,
            // its root occurrence.
            var docHId = new HierarchyObjId(ProjectStructure.TopSchematicId, HierarchyPath.Empty);
            documents.Value.TryGetDocumentPhysical(docHId, out var topLevelDoc);
            return topLevelDoc;
        }

        public RT_Workspace.IDocument GetDocumentFlattened()
        {
            Logger.Trace("(V{1}) ProjectAdapter.GetDocumentFlattened {0}", documentFlattenedAdapter != null, ProjectData.Version);
            // Null until DoCompile has run.
            return documentFlattenedAdapter;
        }

        public int GetViolationsCount()
        {
            Logger.Trace("(V{0}) ProjectAdapter.GetViolationsCount", ProjectData.Version);

            // The validator is started before counting so the count reflects current options; the
            // modified flag is then cleared so the change is passed on once.
            var validator = IoCProvider.Resolve<IProjectValidator>();
            validator.StartIfNeeded(ProjectData, errorReportingOptions, ercConnectionMatrix, wereErrorLevelsModified, CompiledData, violationManager);
            wereErrorLevelsModified = false;

            return violationManager.GetViolations().Count;
        }

        public RT_Workspace.IViolation GetViolation(int index)
        {
            Logger.Trace("ProjectAdapter.GetViolation (Index:{0})", index);

            // Same start step as GetViolationsCount, so either call can be made first.
            var validator = IoCProvider.Resolve<IProjectValidator>();
            validator.StartIfNeeded(ProjectData, errorReportingOptions, ercConnectionMatrix, wereErrorLevelsModified, CompiledData, violationManager);
            wereErrorLevelsModified = false;

            return violationManager.GetViolation(index);
        }

        public void ClearViolations()
        {
            Logger.Trace("(V{0}) ProjectAdapter.ClearViolations", ProjectData.Version);
        }

        public RT_Workspace.IDocument GetDocumentByPath(string documentPath)
        {
            return GetRealOrPlaceholderDocumentByPath(documentPath);
        }

        /// <summary>
        /// Project documents come from the lazy collection; any other path gets a new placeholder
        /// adapter with fresh ids, so repeated calls for a missing path return different objects.
        /// </summary>
        private RT_Workspace.IDocument GetRealOrPlaceholderDocumentByPath(string documentPath)
        {
            documents.Value.TryGetDocumentLogicalByPath(documentPath, out var doc);
            if (doc == null)
            {
                // A null path becomes an empty string before it is logged and used for the
                // placeholder.
                documentPath = documentPath ?? string.Empty;

                Logger.Debug($"(V{ProjectData.Version}) Try to get missing document: {documentPath} from project: {ProjectData.ProjectFilePath}");

                // MissingDocument condition is valid when documentPath refers to document outside of project or unsupported document, see PG-55873.
                var placeholder = new SchematicDataPlaceholder(Layer2Id.Create(), new Melnotro.Sch.DataModel.Objects.SchDataSheet(), null, documentPath);
                // Gives the placeholder the project as owner, like the project's real documents.
                placeholder.SetOwner(ProjectData);
                // When the project has options for this path, the device-sheet flag is taken from
                // them; otherwise it is left at the placeholder's default.
                if (ProjectOptions.DocumentsOptions.TryGet(documentPath, out var documentOptions))
                {
                    placeholder.IsDeviceSheet = documentOptions.IsDeviceSheet;
                }

                return new DocumentLogicalAdapter(Layer3Id.Create(), this, placeholder);
            }

            return doc;
        }

        public void PopulateMessagesManager(bool showMessagePanel)
        {
            var validator = IoCProvider.Resolve<IProjectValidator>();
            // Starts the validator if needed and clears the modified flag, then also starts the
            // long-running checks with the same options.
            validator.StartIfNeeded(ProjectData, errorReportingOptions, ercConnectionMatrix, wereErrorLevelsModified, CompiledData, ViolationManager);
            wereErrorLevelsModified = false;

            validator.StartLongRunning(ProjectData, errorReportingOptions, ercConnectionMatrix, CompiledData, ViolationManager);

            var violationsCount = 0;
            // Optional resolve: with no workspace registered, no messages are written and a count
            // of zero is logged.
            var workspace = IoCProvider.ResolveOptional<RT_Workspace.IWorkspace>();
            if (workspace != null)
            {
                // The wrapper is disposed by the using block once the messages are written.
                using (var messagesManager = new ComWrapperExt<RT_Workspace.IMessagesManager>(workspace.DM_MessagesManager(), workspace, false))
                {
                    // The manager is cleared first and then refilled, so it holds only the
                    // violations from this call.
                    ViolationManager.ClearMessagesManager(messagesManager.Value);
                    violationsCount = ViolationManager.PopulateMessagesManager(messagesManager.Value, showMessagePanel);
                }
            }

            Logger.Info($"(V{ProjectData.Version}) ProjectAdapter.PopulateMessagesManager ({violationsCount})");
        }

        public RT_Workspace.IDocument GetScrapDocument(string documentPath)
        {
            Logger.Trace("(V{1}) ProjectAdapter.GetScrapDocument (DocumentPath:{0})", documentPath, ProjectData.Version);
            // Uses the same lookup as GetDocumentByPath, including the placeholder for missing
            // paths.
            return GetRealOrPlaceholderDocumentByPath(documentPath);
        }

        public RT_Workspace.TFlattenMode GetHierarchyModeForCompile()
        {
            var hierarchyMode = CompiledData.HierarchyMode;
            Logger.Trace("(V{1}) ProjectAdapter.GetHierarchyModeForCompile: {0}", hierarchyMode, ProjectData.Version);

            return hierarchyMode;
        }

        public bool IsInCompilationState()
        {
            // True only while DoCompile is between setting and resetting the flag; the field is
            // volatile so other threads read the latest value.
            Logger.Trace("(V{1}) ProjectAdapter.IsInCompilationState: {0}", isInCompilationState, ProjectData.Version);

            return isInCompilationState;
        }

        public bool NeedsCompile()
        {
            Logger.Trace("(V{1}) ProjectAdapter.NeedsCompile: {0}", documentFlattenedAdapter == null, ProjectData.Version);
            // True until DoCompile has created the flattened adapter, and false for good after
            // that.
            return documentFlattenedAdapter == null;
        }

        public RT_Workspace.IDocument GetDocumentByDocumentId(string documentId)
        {
            Logger.Trace("(V{1}) ProjectAdapter.GetDocumentByDocumentId (DocumentId:{0})", documentId, ProjectData.Version);

            // Null when no logical document has this id; unlike GetDocumentByPath no placeholder
            // is made.
            documents.Value.TryGetDocumentLogicalByUniqueId(documentId, out var doc);
            return doc;
        }

        public void SetConnectedNetsColor(RT_Workspace.INet net, uint color)
        {
            Logger.Trace("(V{1}) ProjectAdapter.SetConnectedNetsColor (Net, Color:{0})", color, ProjectData.Version);

            // Collects the names of nets connected to the given one, then gives all of them the
            // color in one step; an input that is not a NetAdapter is passed on as null.
            var netColorUtils = new NetColorUtils(this);
            netColorUtils.CollectNetNamesForNetColor(net as NetAdapter);
            netColorUtils.AssignNetColorToNetNames(color);
        }

        public void SetConnectedNetsColor(RT_SafeInterfaceList.ISafeInterfaceList nets, uint color)
        {
            Logger.Trace("(V{1}) ProjectAdapter.SetConnectedNetsColor (Nets, Color:{0})", color, ProjectData.Version);

            var netColorUtils = new NetColorUtils(this);
            // The count is read once before the loop, and every item goes into the same collector
            // so one assignment colors all of them.
            var safetyCount = nets.GetCount_ISafeInterfaceList();
            for (var j = 0; j < safetyCount; j++)
            {
                netColorUtils.CollectNetNamesForNetColor(nets.Get_ISafeInterfaceList(j) as NetAdapter);
            }

            netColorUtils.AssignNetColorToNetNames(color);
        }

        public bool TryGetLocalNets(Layer3Id netAdapterId, out List<NetAdapter> localNetAdapters)
        {
            // False and a null list when the id has no entry.
            return globalToLocalNetAdapters.TryGetValue(netAdapterId, out localNetAdapters);
        }
        
        public IEnumerable<ObjectInfo> GetConnectionLinkOccurrences(Layer2Id connectionLinkId)
        {
            return objectsOccurrencesCollector.GetConnectionLinkOccurrences(connectionLinkId);
        }

        public Func<string, uint> GetNetColorsProvider()
        {
            if (netColorsProvider == null)
            {
                // Both the compiler instance and the project may be missing; in that case null is
                // returned and nothing is cached.
                var project = SchCompilator.Instance?.GetDDMProject(ProjectData.ProjectFilePath);
                if (project != null)
                {
                    netColorsProvider = project.GetNetColorByName;
                }
            }

            return netColorsProvider;
        }

        // ISearchable.IProject
        public RT_Workspace.IDocument GetDocumentByName(string documentName)
        {
            // Null when no logical document has this name.
            Logger.Trace("(V{1}) ProjectAdapter.GetDocumentByName (DocumentName:{0})", documentName, ProjectData.Version);

            documents.Value.TryGetDocumentLogicalByName(documentName, out var doc);
            return doc;
        }

        // IERCMatrixContainer
        public void SetErrorLevels(RT_Workspace.TErrorKind errorKind, TErrorLevel errorLevel)
        {
            Logger.Trace("(V{2}) ProjectAdapter.SetErrorLevels (ErrorKind:{0}, ErrorLevel:{1})", errorKind, errorLevel, ProjectData.Version);

            // Changes only this adapter's option instance and sets the flag, so the next validator
            // start is told the levels changed.
            errorReportingOptions.SetErrorLevel(errorKind, errorLevel);
            wereErrorLevelsModified = true;
        }

        public void SetErrorLevelsForConnections(RT_Workspace.TConnectionCode row, RT_Workspace.TConnectionCode column, TErrorLevel errorLevel)
        {
            Logger.Trace("(V{3}) ProjectAdapter.SetErrorLevelsForConnections (Row:{0}, Column:{1}, ErrorLevel:{2})", row, column, errorLevel, ProjectData.Version);

            // Same pattern as SetErrorLevels, for one cell of the connection matrix.
            ercConnectionMatrix.SetErrorLevel(row, column, errorLevel);
            wereErrorLevelsModified = true;
        }

        #endregion

        /// <summary> Get parts by physical name </summary>
        public IEnumerable<Part> GetPartsByPhysicalName(string physicalName)
        {
            // Each part found for the name is expanded into its sub-parts' Part objects; for
            // example two parts with two sub-parts each give four results, and an unknown name
            // gives an empty sequence.
            if (CompiledData.GetParts().TryGetValue(physicalName, out var parts))
            {
                return parts.SelectMany(part => part.GetSubParts()).Select(subPart => subPart.Part);
            }

            return Enumerable.Empty<Part>();
        }

        /// <summary> Get connection links by physical name </summary>
        public IEnumerable<ConnectionLink> GetConnectionLinksByPhysicalName(string physicalName)
        {
            // An iterator: nothing is read until the caller enumerates, and an unknown name yields
            // nothing.
            if (CompiledData.GetSignalsMap().TryGetValue(physicalName, out var signals))
            {
                foreach (var sourceInfo in signals)
                {
                    foreach (var objectInfo in sourceInfo.Objects)
                    {
                        // Only objects whose type id is the connection link type and whose value
                        // really is a ConnectionLink are yielded; all other objects under the
                        // signal are skipped.
                        if (objectInfo.Type == Rt_Schematic.TObjectId.CONNECTIONLINK1_OBJECT &&
                            objectInfo.Value is ConnectionLink connectionLink)
                        {
                            yield return connectionLink;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
