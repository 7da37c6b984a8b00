/*
 * Presents the whole compiled project as one document by forwarding most queries to the project
 * adapter, sorting nets, net items, sheet symbols, harness connectors and parameters on the way.
 * The derived collections (net, component and channel classes, class clusters, rooms, differential
 * pair classes, reuse blocks and annotated parts) are built by collector objects only on first
 * request. Some depend on others: class clusters read the component and net classes, and rooms
 * read the component classes. The protected copy constructor shares the same Lazy objects, so both
 * documents see one set of built collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Adapters.Collectors;
using Melnotro.Sch.Compilation.Adapters.Comparators;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// The whole compiled project as one document: every net, bus, part and component of every
    /// sheet instance, and the classes, differential pairs, rooms and reuse blocks made from them.
    /// This is the document the board editor reads the design from.
    /// </summary>
    public class DocumentFlattenedAdapter : DocumentBaseAdapter
    {
        /// <summary>
        /// The constructor only registers factories. A collector runs when its Lazy's Value is
        /// first read, and the result is kept for every later call.
        /// </summary>
        private readonly Lazy<NetClassAdaptersContainer> netClasses;
        private readonly Lazy<IReadOnlyList<ComponentClassAdapter>> componentClasses;
        private readonly Lazy<IReadOnlyList<ChannelClassAdapter>> channelClasses;
        private readonly Lazy<IReadOnlyList<ClassClusterAdapter>> classClusters;
        private readonly Lazy<IReadOnlyList<RoomAdapter>> rooms;
        private readonly Lazy<IReadOnlyList<DifferentialPairClassAdapter>> differentialPairClasses;
        private readonly Lazy<ReuseBlockAdaptersContainer> reuseBlocks;
        private readonly Lazy<IReadOnlyList<PartAdapter>> partsAnnotate;

        public DocumentFlattenedAdapter(Layer3Id id, IProjectAdapter project)
            : base(id, project)
        {
            // The lambdas capture this but run only after construction, so collectors always
            // receive a fully built document.
            netClasses = new Lazy<NetClassAdaptersContainer>(() => new NetClassAdaptersCollector(this).CollectNetClassAdapters());
            componentClasses = new Lazy<IReadOnlyList<ComponentClassAdapter>>(() =>
                new ComponentClassAdaptersCollector(this, Project.GetComponentAdapters()).CollectComponentClassAdapters());
            channelClasses = new Lazy<IReadOnlyList<ChannelClassAdapter>>(() => new ChannelClassAdaptersCollector(this).CollectChannelClassAdapters());
            // Reading componentClasses.Value and netClasses.Value here forces both of those
            // collections to be built first if they are not yet.
            classClusters = new Lazy<IReadOnlyList<ClassClusterAdapter>>(() =>
                new ClassClusterAdaptersCollector(this, componentClasses.Value, netClasses.Value).CollectClassClusterAdapters());
            // Rooms are made solely from the component classes, so asking for rooms also builds
            // the component classes.
            rooms = new Lazy<IReadOnlyList<RoomAdapter>>(() => new RoomAdaptersCollector(componentClasses.Value).CollectRoomAdapters());
            differentialPairClasses = new Lazy<IReadOnlyList<DifferentialPairClassAdapter>>(() =>
                new DifferentialPairClassAdaptersCollector(this).CollectDifferentialPairClassAdapters());
            reuseBlocks = new Lazy<ReuseBlockAdaptersContainer>(() =>
                new ReuseBlockAdaptersCollector(this, Project.GetDocumentPhysicalAdapters()).CollectReuseBlockAdapters());
            // The annotate list leaves out parts the project reports as inferred. It is taken once
            // at first access, so parts the project gains later do not appear in it.
            partsAnnotate = new Lazy<IReadOnlyList<PartAdapter>>(() => Project.GetPartAdapters().Where(part => !part.DM_IsInferredObject()).ToList());
        }

        /// <summary>
        /// Reusing the Lazy objects means the copy never rebuilds a collection, and whichever
        /// document reads first builds it for both.
        /// </summary>
        protected DocumentFlattenedAdapter(Layer3Id id, DocumentFlattenedAdapter documentFlattened)
            : base(id, documentFlattened)
        {
            netClasses = documentFlattened.netClasses;
            componentClasses = documentFlattened.componentClasses;
            channelClasses = documentFlattened.channelClasses;
            classClusters = documentFlattened.classClusters;
            rooms = documentFlattened.rooms;
            differentialPairClasses = documentFlattened.differentialPairClasses;
            reuseBlocks = documentFlattened.reuseBlocks;
            partsAnnotate = documentFlattened.partsAnnotate;
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eDocument;

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.cTWorkspaceObject_Document;

        public override string DM_LongDescriptorString() => "Flattened " + DM_FileName();

        /// <summary>
        /// The flattened document is its own owner, as nothing contains it.
        /// </summary>
        public override IDocument DM_OwnerDocument() => this;

        /// <summary>The flattened document stands in the project file's place.</summary>
        public override string DM_FullPath() => Project.ProjectData.ProjectFilePath;

        /// <summary>
        /// The file name is taken from the project file path, since that path stands in for the
        /// document's.
        /// </summary>
        public override string DM_FileName() => PathHelper.GetFileName(DM_FullPath());

        public override string DM_DocumentID() => string.Empty;

        public override bool DM_IsDocumentFileLessEditing() => false;

        public override bool DM_IsDeviceSheet() => false;

        public override int DM_IndentLevel() => 0;

        /// <summary>
        /// Scrap compile always reports success and is never needed, and spatial analysis always
        /// returns false. The flattened view has no per-sheet compile step of its own.
        /// </summary>
        public override bool DM_ScrapCompile(bool argForceCompile) => true;

        public override bool DM_ScrapCompileWithOptions(bool argForceCompile, string argOptions) => true;

        public override bool DM_NeedsScrapCompile() => false;

        public override bool DM_SpatialAnalysis(bool argForce, bool argAllowAbort, bool argAbortOnMouseMove) => false;

        #region Collections of the project

        protected override IReadOnlyList<NetAdapter> CollectNetAdapters()
        {
            var nets = Project.GetNetAdapters().ToList();
            // Sorting with NetAdapter.Compare makes the index order seen through the DM_ net
            // queries follow that comparer, not the project's list order.
            nets.Sort(NetAdapter.Compare);
            return nets;
        }

        protected override IReadOnlyList<BusAdapter> CollectBusAdapters() => Project.GetBusAdapters();

        protected override IReadOnlyList<HarnessNetAdapter> CollectHarnessNetAdapters() => Project.GetHarnessNetAdapters();

        protected override IDMObjectsList CollectNetItemAdapters()
        {
            var netItems = new IDMObjectsList();
            foreach (var netItem in Project.GetNetItemAdapters())
            {
                netItems.Add(netItem);
            }

            // Sorts are requested for the cross-sheet connector and port items, with the same
            // comparator DocumentPhysicalAdapter uses for its instances.
            netItems.Sort(IDMObjectType.eCrossSheet, NetItemAdaptersComparator.Instance);
            netItems.Sort(IDMObjectType.ePort, NetItemAdaptersComparator.Instance);
            return netItems;
        }

        protected override IReadOnlyList<SheetSymbolAdapter> CollectSheetSymbolAdapters()
        {
            var sheetSymbols = Project.GetSheetSymbolAdapters().ToList();
            sheetSymbols.Sort(SheetSymbolAdapter.Compare);
            return sheetSymbols;
        }

        protected override IReadOnlyList<HarnessConnectorAdapter> CollectHarnessConnectorAdapters()
        {
            var harnessConnectors = Project.GetHarnessConnectorAdapters().ToList();
            harnessConnectors.Sort(HarnessConnectorAdapter.Compare);
            return harnessConnectors;
        }

        protected override IReadOnlyList<BlanketAdapter> CollectBlanketAdapters() => Project.GetBlanketAdapters();

        protected override IReadOnlyList<DifferentialPairAdapter> CollectDifferentialPairAdapters()
        {
            // Unlike a sheet instance, which collects pairs only on the first instance of its
            // logical sheet, the flattened document always builds them from the compiled data and
            // resolves nets through Project.GetNetAdapter.
            return new DifferentialPairAdaptersCollector(this, Project.CompiledData, Project.GetNetAdapter).CollectDifferentialPairAdapters();
        }

        /// <summary>The project's parameters, as the flattened document's.</summary>
        protected override IReadOnlyList<ParameterAdapter> CollectParameterAdapters()
        {
            // Each project option entry becomes a new ParameterAdapter with a fresh id, owned by
            // this document. A new list and new ids are made on every call of this method.
            var parameters = Project.ProjectOptions.Parameters
                .Select(parameter => new ParameterAdapter(Layer3Id.Create(), new ParameterInfo(parameter.Key, parameter.Value), this))
                .ToList();
            parameters.Sort(ParameterAdapter.Compare);
            return parameters;
        }

        /// <summary>
        /// The flattened document has none of its own text frames or notes, so each call returns a
        /// new empty list.
        /// </summary>
        protected override IReadOnlyList<TextFrameAdapter> CollectTextFrameAdapters() => new List<TextFrameAdapter>();

        protected override IReadOnlyList<NoteAdapter> CollectNoteAdapters() => new List<NoteAdapter>();

        #endregion

        #region Documents

        /// <summary>
        /// Both the scoped and the ignore-scope child queries return the same top-level instances.
        /// The index points into a list rebuilt on each call.
        /// </summary>
        public override IDocument DM_ChildDocuments(int argIndex) => TopDocuments()[argIndex];

        public override IDocument DM_ChildDocumentsIgnoreScope(int argIndex) => TopDocuments()[argIndex];

        public override int DM_ChildDocumentCount() => TopDocuments().Count;

        public override int DM_ChildDocumentCountIgnoreScope() => TopDocuments().Count;

        /// <summary>
        /// As the root of everything, the flattened document has no parent documents and no parent
        /// sheet symbols.
        /// </summary>
        public override IDocument DM_ParentDocuments(int argIndex) => null;

        public override int DM_ParentDocumentCount() => 0;

        public override ISheetSymbol DM_ParentSheetSymbols(int argIndex) => null;

        public override int DM_ParentSheetSymbolCount() => 0;

        /// <summary>
        /// The physical documents are all the project's sheet instances, counted and indexed
        /// through the project adapter.
        /// </summary>
        public override int DM_PhysicalDocumentCount() => Project.GetPhysicalDocumentsCount();

        public override IDocument DM_PhysicalDocument(int argIndex) => Project.GetDocumentPhysicalAdapters()[argIndex];

        /// <summary>The sheet instances at the top of the hierarchy.</summary>
        private IReadOnlyList<DocumentPhysicalAdapter> TopDocuments()
        {
            // An empty hierarchy path marks an instance at the root. The filter runs again on
            // every call, so a loop over DM_ChildDocuments walks the whole instance list once per
            // index.
            return Project.GetDocumentPhysicalAdapters().Where(document => document.HierarchyPath.IsEmpty()).ToList();
        }

        #endregion

        #region Parts and components

        /// <summary>
        /// Components and parts are the project's full lists, indexed as the project orders them,
        /// without sorting here.
        /// </summary>
        public override IComponent DM_Components(int argIndex) => Project.GetComponentAdapters()[argIndex];

        public override int DM_ComponentCount() => Project.GetComponentAdapters().Count;

        public override IPart DM_Parts(int argIndex) => Project.GetPartAdapters()[argIndex];

        public override int DM_PartCount() => Project.GetPartAdapters().Count;

        /// <summary>
        /// Annotate indexes point into the filtered list, so index i here can name a different part
        /// than DM_Parts(i) once any inferred part comes before it.
        /// </summary>
        public override IPart DM_PartsAnnotate(int argIndex) => partsAnnotate.Value[argIndex];

        public override int DM_PartAnnotateCount() => partsAnnotate.Value.Count;

        #endregion

        #region Classes, rules, rooms and reuse blocks

        /// <summary>Rules come from the board side only; the schematic compilation gives none.</summary>
        public override IRule DM_Rules(int argIndex) => null;

        public override int DM_RuleCount() => 0;

        /// <summary>
        /// The first count or index call on any class kind runs that kind's collector.
        /// </summary>
        public override IChannelClass DM_ChannelClasses(int argIndex) => channelClasses.Value[argIndex];

        public override int DM_ChannelClassCount() => channelClasses.Value.Count;

        public override IComponentClass DM_ComponentClasses(int argIndex) => componentClasses.Value[argIndex];

        public override int DM_ComponentClassCount() => componentClasses.Value.Count;

        /// <summary>
        /// Net classes are read from the container's NetClasses list.
        /// </summary>
        public override INetClass DM_NetClasses(int argIndex) => netClasses.Value.NetClasses[argIndex];

        public override int DM_NetClassCount() => netClasses.Value.NetClasses.Count;

        public override IObjectClassCluster DM_ClassClusters(int argIndex) => classClusters.Value[argIndex];

        public override int DM_ClassClusterCount() => classClusters.Value.Count;

        public override IRoom DM_Rooms(int argIndex) => rooms.Value[argIndex];

        public override int DM_RoomCount() => rooms.Value.Count;

        public override IDifferentialPairClass DM_DifferentialPairClasses(int argIndex) => differentialPairClasses.Value[argIndex];

        public override int DM_DifferentialPairClassCount() => differentialPairClasses.Value.Count;

        /// <summary>
        /// Returns the whole reuse block container, built on first call from the project's sheet
        /// instances.
        /// </summary>
        public override IReuseBlocks DM_ReuseBlocks() => reuseBlocks.Value;

        #endregion
    }
}
