/*
 * Gives one schematic sheet a logical-compilation view that compiles on demand and serves its
 * nets, buses, components, ports, sheet entries and other objects through the DM_ query methods.
 * DM_Compile builds compiled data and then a UDMModelBuilder, and the builder's collectors feed
 * the Collect overrides; those overrides return empty collections while no builder exists. Most
 * public DM_ queries call CompileIfNeeded before deferring to the base class, so the first query
 * triggers the compile and later ones reuse the builder. Parent sheet symbol queries compile each
 * parent document instead of this one. Physical adapters added from outside are kept in a list
 * that answers the physical-document count, index and indent level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Adapters.Collectors;
using Melnotro.Sch.Compilation.Adapters.Comparators;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Compiler;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using RT_Workspace;
using Rt_Schematic;
using Melnotro.Sch.SignalCreator.Utils;
using Melnotro.Sch.Base.Utils;

// ReSharper disable once CheckNamespace

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// Logical counterpart of DocumentAdapter whose content depends on udmModelBuilder, which is
    /// created only by DM_Compile.
    /// </summary>
    public class DocumentLogicalAdapter : DocumentAdapter
    {
        #region Fields

        /// <summary>
        /// Filled only through AddDocumentPhysicalAdapter and kept in insertion order until
        /// SortDocumentPhysicalAdapters is called.
        /// </summary>
        private readonly List<DocumentPhysicalAdapter> documentPhysicalAdapters = new List<DocumentPhysicalAdapter>();

        /// <summary>
        /// Both maps are keyed by the Layer2Id of the underlying port or sheet entry and are
        /// written only while CollectNetItemAdapters runs.
        /// </summary>
        private Dictionary<Layer2Id, NetItemPortAdapter> portsMap;
        private Dictionary<Layer2Id, NetItemSheetEntryAdapter> sheetEntriesMap;

        /// <summary>
        /// Null until DM_Compile runs, and replaced by a new instance on every DM_Compile;
        /// CompileIfNeeded treats a null builder or null CompiledData as "not compiled".
        /// </summary>
        private UDMModelBuilder udmModelBuilder;

        #endregion

        public DocumentLogicalAdapter(Layer3Id id, IProjectAdapter project, SchematicData schematic) : base(id, project, schematic)
        {
        }

        /// <summary>
        /// The copy shares the physical adapter list, both maps and the builder by reference, so
        /// AddDocumentPhysicalAdapter on either instance is seen by both. A later DM_Compile
        /// replaces only the builder field of the instance it runs on, and a map that was still
        /// null at copy time is created separately on each instance.
        /// </summary>
        protected DocumentLogicalAdapter(Layer3Id id, DocumentLogicalAdapter documentLogical) : base(id, documentLogical)
        {
            documentPhysicalAdapters = documentLogical.documentPhysicalAdapters;

            portsMap = documentLogical.portsMap;
            sheetEntriesMap = documentLogical.sheetEntriesMap;

            udmModelBuilder = documentLogical.udmModelBuilder;
        }

        protected override IReadOnlyList<NetAdapter> CollectNetAdapters()
        {
            var netAdaptersCollector = udmModelBuilder?.NetAdaptersCollector;
            if (netAdaptersCollector == null)
            {
                return new List<NetAdapter>();
            }

            // The collector holds nets in a dictionary, so the values are copied into a list and
            // sorted to give an order that does not depend on dictionary enumeration.
            var netAdapters = netAdaptersCollector.GetNetAdapters().Values.ToList();
            netAdapters.Sort(NetAdapter.Compare);

            return netAdapters;
        }

        protected override IReadOnlyList<BusAdapter> CollectBusAdapters()
        {
            var netAdaptersCollector = udmModelBuilder?.NetAdaptersCollector;
            if (netAdaptersCollector == null)
            {
                return new List<BusAdapter>();
            }

            // Buses are returned in the collector's own order, with no sort here.
            return netAdaptersCollector.GetBusAdapters();
        }

        protected override IReadOnlyList<HarnessNetAdapter> CollectHarnessNetAdapters()
        {
            var netAdaptersCollector = udmModelBuilder?.NetAdaptersCollector;
            if (netAdaptersCollector == null)
            {
                return new List<HarnessNetAdapter>();
            }

            return netAdaptersCollector.GetHarnessNetAdapters();
        }

        /// <summary>
        /// Removed net items are listed along with the live ones, and only live ports and sheet
        /// entries are indexed in portsMap and sheetEntriesMap. So GetPort and GetSheetEntry find
        /// only those; removed ones return null.
        /// </summary>
        protected override IDMObjectsList CollectNetItemAdapters()
        {
            IDMObjectsList documentObjectsList = new IDMObjectsList();

            var netItemAdaptersCollector = udmModelBuilder?.NetItemAdaptersCollector;
            if (netItemAdaptersCollector != null)
            {
                // Live items are added first and are the only ones indexed into portsMap and
                // sheetEntriesMap.
                foreach (var netItemAdapter in netItemAdaptersCollector.GetNetItemAdapters().Values)
                {
                    documentObjectsList.Add(netItemAdapter);

                    if (netItemAdapter is NetItemPortAdapter netItemPortAdapter)
                    {
                        // Maps are created lazily, so they stay null when no live port or sheet
                        // entry exists; lookups use ?. for that case.
                        if (portsMap == null)
                        {
                            portsMap = new Dictionary<Layer2Id, NetItemPortAdapter>();
                        }

                        // The indexer assignment overwrites, so if two port adapters share a port
                        // id the one enumerated later wins.
                        portsMap[netItemPortAdapter.Port.Id] = netItemPortAdapter;

                        continue;
                    }

                    if (netItemAdapter is NetItemSheetEntryAdapter netItemSheetEntryAdapter)
                    {
                        if (sheetEntriesMap == null)
                        {
                            sheetEntriesMap = new Dictionary<Layer2Id, NetItemSheetEntryAdapter>();
                        }

                        sheetEntriesMap[netItemSheetEntryAdapter.SheetEntry.Id] = netItemSheetEntryAdapter;
                        continue;
                    }
                }

                // Removed items are appended after the live ones and are never indexed.
                foreach (var netItemAdapter in netItemAdaptersCollector.GetRemovedNetItemAdapters().Values)
                {
                    documentObjectsList.Add(netItemAdapter);
                }

                // Both sorts run after removed items were appended, so within these two object
                // types live and removed items are ordered together by the same comparator.
                documentObjectsList.Sort(IDMObjectType.eCrossSheet, NetItemAdaptersComparator.Instance);
                documentObjectsList.Sort(IDMObjectType.ePort, NetItemAdaptersComparator.Instance);
            }

            return documentObjectsList;
        }

        protected override IReadOnlyList<SheetSymbolAdapter> CollectSheetSymbolAdapters()
        {
            var sheetSymbolAdaptersCollector = udmModelBuilder?.SheetSymbolAdaptersCollector;
            if (sheetSymbolAdaptersCollector == null)
            {
                return new List<SheetSymbolAdapter>();
            }

            var sheetSymbolAdapters = sheetSymbolAdaptersCollector.GetSheetSymbolAdapters().Values.ToList();
            sheetSymbolAdapters.Sort(SheetSymbolAdapter.Compare);

            return sheetSymbolAdapters;
        }

        protected override IReadOnlyList<HarnessConnectorAdapter> CollectHarnessConnectorAdapters()
        {
            var harnessConnectorAdaptersCollector = udmModelBuilder?.HarnessConnectorAdaptersCollector;
            if (harnessConnectorAdaptersCollector == null)
            {
                return new List<HarnessConnectorAdapter>();
            }

            var harnessConnectorAdapters = harnessConnectorAdaptersCollector.GetHarnessConnectorAdapters().Values.ToList();
            harnessConnectorAdapters.Sort(HarnessConnectorAdapter.Compare);

            return harnessConnectorAdapters;
        }

        protected override IReadOnlyList<BlanketAdapter> CollectBlanketAdapters()
        {
            var blanketAdaptersCollector = udmModelBuilder?.BlanketAdaptersCollector;
            if (blanketAdaptersCollector == null)
            {
                return new List<BlanketAdapter>();
            }

            return blanketAdaptersCollector.GetBlanketAdapters();
        }

        protected override IReadOnlyList<DifferentialPairAdapter> CollectDifferentialPairAdapters()
        {
            // Differential pairs need both the compiled data and the net collector; if either is
            // missing an empty list is returned.
            var compiledData = udmModelBuilder?.CompiledData;
            var netAdaptersCollector = udmModelBuilder?.NetAdaptersCollector;
            if (compiledData == null || netAdaptersCollector == null)
            {
                return new List<DifferentialPairAdapter>();
            }

            // The collector receives GetNetAdapter as a lookup delegate, so pair members are
            // resolved against nets from this document's own compile.
            var differentialPairsCollector = new DifferentialPairAdaptersCollector(this, compiledData, netAdaptersCollector.GetNetAdapter);
            return differentialPairsCollector.CollectDifferentialPairAdapters();
        }

        protected override IReadOnlyList<SchematicEntryInfo> ParentSchematicsFactory()
        {
            // Parents are looked up in the project structure by this schematic's id.
            return Project.ProjectStructure.GetSchematicParentSchematicsInfos(Schematic.Id, false);
        }

        internal override IReadOnlyList<ComponentAdapter> CollectComponentAdapters()
        {
            var componentAdaptersCollector = udmModelBuilder?.ComponentAdaptersCollector;
            if (componentAdaptersCollector == null)
            {
                return new List<ComponentAdapter>();
            }

            return componentAdaptersCollector.GetComponentAdapters();
        }

        internal override void SortPartAdapters()
        {
            // Part adapters are ordered with PartAdapter.Compare.
            SortPartAdapters(PartAdapter.Compare);
        }

        protected override CompilationType GetCompilationType()
        {
            return CompilationType.Logical;
        }

        protected override CompiledData GetCompiledData()
        {
            // Compiles first, but the result can still be null when the builder holds no compiled
            // data after DM_Compile.
            CompileIfNeeded();
            return udmModelBuilder?.CompiledData;
        }

        public DocumentPhysicalAdapter GetDocumentPhysicalAdapter(string physicalRoomName)
        {
            // Room names are matched case-insensitively and the first match in list order wins;
            // null is returned when no adapter matches.
            return documentPhysicalAdapters.FirstOrDefault(docPhysicalAdapter =>
                string.Equals(docPhysicalAdapter.DM_PhysicalRoomName(), physicalRoomName, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerable<DocumentPhysicalAdapter> GetDocumentPhysicalAdapters()
        {
            return documentPhysicalAdapters;
        }

        public void AddDocumentPhysicalAdapter(DocumentPhysicalAdapter documentPhysicalAdapter)
        {
            documentPhysicalAdapters.Add(documentPhysicalAdapter);
        }

        public void SortDocumentPhysicalAdapters()
        {
            documentPhysicalAdapters.Sort(DocumentPhysicalAdapter.Compare);
        }

        /// <summary>
        /// Compiles first, then builds net items, because the map is only filled while net items
        /// are collected. Returns null for an unknown id or when no ports were seen.
        /// </summary>
        public NetItemPortAdapter GetPort(Layer2Id portId)
        {
            CompileIfNeeded();
            InitNetItemsIfNeeded();

            // Starts as null because TryGetValue is skipped entirely when portsMap is null, so the
            // variable must already hold the "not found" result.
            NetItemPortAdapter port = null;
            portsMap?.TryGetValue(portId, out port);
            return port;
        }

        public NetItemSheetEntryAdapter GetSheetEntry(Layer2Id sheetEntryId)
        {
            CompileIfNeeded();
            InitNetItemsIfNeeded();

            NetItemSheetEntryAdapter netItemSheetEntryAdapter = null;
            // Same pattern as GetPort: null when the map was never created or the id is absent.
            sheetEntriesMap?.TryGetValue(sheetEntryId, out netItemSheetEntryAdapter);
            return netItemSheetEntryAdapter;
        }

        private void CompileIfNeeded()
        {
            // The check is on CompiledData, not only on the builder, so if a compile leaves
            // CompiledData null the next query compiles again.
            if (udmModelBuilder?.CompiledData == null)
            {
                DM_Compile();
            }
        }

        private void CompileParentDocumentsIfNeeded()
        {
            // Used by the parent sheet symbol queries so that every parent logical document has
            // compiled before the base class reads the symbols.
            var parentsDocuments = GetParentDocuments();
            foreach (var parentDocument in parentsDocuments)
            {
                parentDocument.CompileIfNeeded();
            }
        }

        private IEnumerable<DocumentLogicalAdapter> GetParentDocuments()
        {
            // Lazy iterator: each parent adapter is resolved from the project only when the
            // enumeration reaches it.
            foreach (var parentSchematicEntryInfo in ParentSchematics.Value)
            {
                yield return GetParentDocument(parentSchematicEntryInfo);
            }
        }

        private DocumentLogicalAdapter GetParentDocument(SchematicEntryInfo parentSchematicEntryInfo)
        {
            return Project.GetDocumentLogicalAdapter(parentSchematicEntryInfo.ParentSchematicId);
        }

        public override Int32 DM_PhysicalDocumentCount()
        {
            return documentPhysicalAdapters.Count;
        }

        public override IDocument DM_ChildDocuments(Int32 argIndex)
        {
            // argIndex indexes ChildSchematics.Value directly with no range check here.
            return Project.GetDocumentLogicalAdapter(ChildSchematics.Value[argIndex].ChildSchematicId);
        }

        public override IDocument DM_ChildDocumentsIgnoreScope(int argIndex)
        {
            return Project.GetDocumentLogicalAdapter(ChildSchematicsIgnoreScope.Value[argIndex].ChildSchematicId);
        }

        public override IDocument DM_ParentDocuments(Int32 argIndex)
        {
            // Resolves the parent by its ParentSchematicId, the same way GetParentDocuments does.
            return GetParentDocument(ParentSchematics.Value[argIndex]);
        }

        public override ISheetSymbol DM_ParentSheetSymbols(Int32 argIndex)
        {
            // Parents are compiled rather than this document, because parent sheet symbols belong
            // to the parent documents.
            CompileParentDocumentsIfNeeded();

            return base.DM_ParentSheetSymbols(argIndex);
        }

        public override INetItem DM_Ports(Int32 argIndex)
        {
            // The same compile-then-defer pattern is used by every collection and count query
            // below, so counts and indexed items come from the same compile.
            CompileIfNeeded();

            return base.DM_Ports(argIndex);
        }

        public override ICrossSheet DM_CrossSheetConnectors(Int32 argIndex)
        {
            CompileIfNeeded();

            return base.DM_CrossSheetConnectors(argIndex);
        }

        public override IComponent DM_Components(Int32 argIndex)
        {
            CompileIfNeeded();

            return base.DM_Components(argIndex);
        }

        public override IBus DM_Buses(Int32 argIndex)
        {
            CompileIfNeeded();

            return base.DM_Buses(argIndex);
        }

        public override IPart DM_Parts(Int32 argIndex)
        {
            CompileIfNeeded();

            return base.DM_Parts(argIndex);
        }

        public override IPart DM_PartsAnnotate(Int32 argIndex)
        {
            CompileIfNeeded();

            return base.DM_PartsAnnotate(argIndex);
        }

        public override ISheetSymbol DM_SheetSymbols(Int32 argIndex)
        {
            CompileIfNeeded();

            return base.DM_SheetSymbols(argIndex);
        }

        public override INet DM_Nets(Int32 argIndex)
        {
            CompileIfNeeded();

            return base.DM_Nets(argIndex);
        }

        public override IDifferentialPair DM_DifferentialPairs(Int32 argIndex)
        {
            CompileIfNeeded();

            return base.DM_DifferentialPairs(argIndex);
        }

        public override Int32 DM_ParentSheetSymbolCount()
        {
            CompileParentDocumentsIfNeeded();

            return base.DM_ParentSheetSymbolCount();
        }

        public override Int32 DM_PortCount()
        {
            CompileIfNeeded();

            return base.DM_PortCount();
        }
        
        public override Int32 DM_CrossSheetConnectorCount()
        {
            CompileIfNeeded();

            return base.DM_CrossSheetConnectorCount();
        }

        public override Int32 DM_ComponentCount()
        {
            CompileIfNeeded();

            return base.DM_ComponentCount();
        }

        public override Int32 DM_BusCount()
        {
            CompileIfNeeded();

            return base.DM_BusCount();
        }

        public override Int32 DM_PartCount()
        {
            CompileIfNeeded();

            return base.DM_PartCount();
        }

        public override Int32 DM_PartAnnotateCount()
        {
            CompileIfNeeded();

            return base.DM_PartAnnotateCount();
        }

        public override Int32 DM_SheetSymbolCount()
        {
            CompileIfNeeded();

            return base.DM_SheetSymbolCount();
        }

        public override Int32 DM_NetCount()
        {
            CompileIfNeeded();

            return base.DM_NetCount();
        }

        public override Int32 DM_DifferentialPairCount()
        {
            CompileIfNeeded();

            return base.DM_DifferentialPairCount();
        }

        public override Int32 DM_IndentLevel()
        {
            // Takes the indent level of the first physical adapter, whichever is first in the list
            // at the time, and falls back to 0 when none has been added.
            var docPhys = documentPhysicalAdapters.FirstOrDefault();
            if (docPhys != null)
            {
                return docPhys.DM_IndentLevel();
            }

            return 0;
        }

        public override void DM_UpdateDateModified()
        {
            // Forwards to the original document found by this document's full path; the wrapper is
            // disposed after the call, and nothing happens when it wraps no document.
            using (var originalDocument = GetOriginalDocument(DM_FullPath()).ToComWrapperExt(this.DM_Project()))
            {
                originalDocument.Value?.DM_UpdateDateModified();
            }
        }

        public override bool DM_Compile()
        {
            // The base compile runs first, then this override builds the logical compiled data.
            base.DM_Compile();

            CompiledData compiledData;
            // For a ProjectAdapter, a fresh ProjectDataLogical is built around this schematic, and
            // the structure and hierarchies are rebuilt from it. Otherwise the project's existing
            // data, structure and hierarchies are reused. Both branches take variants,
            // annotations, the original project provider and settings from the project.
            if (Project is ProjectAdapter)
            {
                var projectData = new ProjectDataLogical(Schematic, Project.ProjectData);
                var projectOptions = Project.ProjectOptions;
                var projectStructure = new ProjectStructureBuilder(projectData.Schematics, projectOptions).Build();
                var projectHierarchies = HierarchyBuilder.Build(projectData, projectStructure, projectOptions, Project.Annotations);

                compiledData = ProjectCompiler.CreateCompiledData(
                    projectData, 
                    projectStructure, 
                    projectHierarchies, 
                    projectOptions, 
                    Project.CompiledData.ProjectVariants,
                    Project.Annotations,
                    ProjectStructuresDifferences.None,
                    Project.OrigProjectProvider,
                    Project.CompiledData.CompilationSettings);
            }
            else
            {
                compiledData = ProjectCompiler.CreateCompiledData(
                    Project.ProjectData,
                    Project.ProjectStructure,
                    Project.ProjectHierarchies,
                    Project.ProjectOptions,
                    Project.CompiledData.ProjectVariants,
                    Project.Annotations,
                    ProjectStructuresDifferences.None,
                    Project.OrigProjectProvider,
                    Project.CompiledData.CompilationSettings);
            }

            // Ids are initialised on the compiled data before the builder receives it.
            compiledData.InitIds();

            // The resolver ignores hierarchyPath and maps any id to the project's logical adapter
            // for that id.
            udmModelBuilder = new UDMModelBuilder(Project, compiledData, this, (id, hierarchyPath) => Project.GetDocumentLogicalAdapter(id));
            udmModelBuilder.Build();

            // True only when the new builder holds compiled data.
            return udmModelBuilder?.CompiledData != null;
        }

        public override INet DM_HarnessNets(Int32 argIndex)
        {
            CompileIfNeeded();
            return base.DM_HarnessNets(argIndex);
        }
        
        public override Int32 DM_HarnessNetCount()
        {
            CompileIfNeeded();
            return base.DM_HarnessNetCount();
        }
        
        public override ISheetSymbol DM_HarnessConnectors(Int32 argIndex)
        {
            CompileIfNeeded();
            return base.DM_HarnessConnectors(argIndex);
        }
        
        public override Int32 DM_HarnessConnectorCount()
        {
            CompileIfNeeded();
            return base.DM_HarnessConnectorCount();
        }

        public override IBlanket DM_Blankets(Int32 argIndex)
        {
            CompileIfNeeded();
            return base.DM_Blankets(argIndex);
        }

        public override Int32 DM_BlanketCount()
        {
            CompileIfNeeded();
            return base.DM_BlanketCount();
        }

        public override Int32 DM_SheetSizeX()
        {
            return Schematic.SheetSizeX;
        }

        public override Int32 DM_SheetSizey()
        {
            return Schematic.SheetSizeY;
        }

        public override IDocument DM_PhysicalDocument(Int32 argIndex)
        {
            // Indexes the list directly, so the order depends on whether
            // SortDocumentPhysicalAdapters has been called.
            return documentPhysicalAdapters[argIndex];
        }

        public override bool DM_OpenAndFocusDocument()
        {
            using (var originalDocument = GetOriginalDocument(DM_FullPath()).ToComWrapperExt(this.DM_Project()))
            {
                // False when no original document is wrapped; otherwise the original document's
                // result.
                return originalDocument.Value?.DM_OpenAndFocusDocument() ?? false;
            }
        }

        public override IDocumentAnnotationOptions DM_AnnotationOptions()
        {
            // Without an original document a default options adapter is returned; otherwise the
            // options are read while the wrapper is still in scope.
            var originalDocument = GetOriginalDocument(DM_FullPath());
            if (originalDocument == null)
            {
                return new DocumentAnnotationOptionsAdapter();
            }

            using (originalDocument.ToComWrapperExt(this.DM_Project()))
            {
                return originalDocument.DM_AnnotationOptions();
            }
        }

        protected override IReadOnlyDictionary<Layer3Id, NetAdapter> CollectNetsMap()
        {
            var netAdaptersCollector = udmModelBuilder?.NetAdaptersCollector;
            if (netAdaptersCollector == null)
            {
                return new Dictionary<Layer3Id, NetAdapter>();
            }

            return netAdaptersCollector.GetNetAdapters();
        }

        protected override IReadOnlyDictionary<Layer3Id, HarnessNetAdapter> CollectHarnessNetsMap()
        {
            // A new map is built on each call from the collector's harness net list.
            var harnessNetsMap = new Dictionary<Layer3Id, HarnessNetAdapter>();

            var netAdaptersCollector = udmModelBuilder?.NetAdaptersCollector;
            if (netAdaptersCollector != null)
            {
                foreach (var harnessNetAdapter in netAdaptersCollector.GetHarnessNetAdapters())
                {
                    // Dictionary.Add throws on a duplicate key, so two harness nets with the same
                    // Id make this method throw.
                    harnessNetsMap.Add(harnessNetAdapter.Id, harnessNetAdapter);
                }
            }

            return harnessNetsMap;
        }

        protected override PropertiesDataModel.NetPropertiesAdapter CreateNetPropertiesAdapter(ObjectInfo objectOccurrence, NetAdapter baseNet)
        {
            // Net properties for this document use the logical variant, bound to this adapter.
            return new PropertiesDataModel.LogicalNetPropertiesAdapter(objectOccurrence, baseNet, this);
        }

        protected override HierarchyPath GetHierarchyPathToLookFor(DocumentLogicalAdapter objectDocument)
        {
            // A logical document always looks objects up with an empty hierarchy path, whatever
            // objectDocument is passed.
            return HierarchyPath.Empty;
        }

        public override NetAdapter GetNet(Layer3Id netId)
        {
            // Compiles first so the base lookup sees this document's nets; GetHarnessNet below
            // does the same.
            CompileIfNeeded();
            return base.GetNet(netId);
        }

        public override HarnessNetAdapter GetHarnessNet(Layer3Id harnessNetId)
        {
            CompileIfNeeded();
            return base.GetHarnessNet(harnessNetId);
        }

        /// <summary>
        /// Finds the logical occurrence that corresponds to a physical one. It collects candidates
        /// with the same id and type, then returns the first that matches when the hierarchy is
        /// ignored. Returns null when compilation produced no data or no candidate matches.
        /// </summary>
        public ObjectInfo GetMatchingObjectOccurrence(ObjectInfo physicalObjectOccurrence)
        {
            CompileIfNeeded();

            var compiledData = udmModelBuilder?.CompiledData;
            if (compiledData == null)
            {
                return null;
            }

            // physicalObjectOccurrence and its Value are dereferenced without a null check.
            var id = physicalObjectOccurrence.Value.Id;
            var type = physicalObjectOccurrence.Type;

            var logicalObjectOccurrences = compiledData.GetObjectsOccurrencesCollector().GetObjectOccurrences(id, type);
            foreach (var logicalObjectOccurrence in logicalObjectOccurrences)
            {
                //Comparing without hierarchy.
                if (logicalObjectOccurrence.EqualsWithoutHierarchy(physicalObjectOccurrence))
                {
                    return logicalObjectOccurrence;
                }
            }

            return null;
        }
    }
}
