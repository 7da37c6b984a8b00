/*
 * Abstract base for schematic document adapters that present a compiled document through the
 * IDDMDocument interface, serving nets, parts, pins, buses, sheet symbols and other items by index
 * and count. Each collection is built on first use by a Lazy wrapper around a Collect method, most
 * of them abstract and supplied by derived classes, and the name, designator and id lookup maps
 * are derived from those collections or from the DM_ accessors. The copying constructor lets a
 * derived adapter share the parent's collections while rebuilding the maps against its own
 * overrides. Net properties for an object handle are resolved through the project's compiled
 * occurrence data: one occurrence is picked by hierarchy path, harness, bus and repeat rules, its
 * net is found in the id maps, and the resulting properties adapter is cached per layer-2 id.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Melnotro.Dxp.Classes;
using Melnotro.Dxp.Interfaces;
using Melnotro.Edp.Interfaces;
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Compiler;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Compilation.ViolationManager;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.Layer2Base;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

using Autofac;

using DMObjectInteraction.Interfaces;
using IDXPDocument = DXP.IDXPDocument;

using NLog;

using RT_ClientServerInterface;
using RT_PropertiesDataModel;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// Implements the document-level members shared by schematic documents; derived classes provide
    /// the raw item accessors (DM_Components, DM_Parts, the abstract Collect methods) and may
    /// override the virtual lookups and physical-document members, which here default to null, 0,
    /// false or fixed values.
    /// </summary>
    public abstract class DocumentBaseAdapter : BaseAdapter, IDDMDocument
    {
        /// <summary>
        /// Components deduplicated by design item id; filled by CollectUniqueComponents on first
        /// access through DM_UniqueComponents or DM_UniqueComponentCount.
        /// </summary>
        private readonly Lazy<IReadOnlyList<ComponentAdapter>> uniqueComponents;
        private readonly Lazy<IReadOnlyList<NetAdapter>> netAdapters;
        private readonly Lazy<IReadOnlyList<BusAdapter>> busAdapters;
        private readonly Lazy<IReadOnlyList<HarnessNetAdapter>> harnessNetAdapters;
        private readonly Lazy<IDMObjectsList> netItemAdapters;
        private readonly Lazy<IReadOnlyList<SheetSymbolAdapter>> sheetSymbolAdapters;
        private readonly Lazy<IReadOnlyList<HarnessConnectorAdapter>> harnessConnectorAdapters;
        private readonly Lazy<IReadOnlyList<BlanketAdapter>> blanketAdapters;
        private readonly Lazy<IReadOnlyList<DifferentialPairAdapter>> differentialPairAdapters;
        private readonly Lazy<IReadOnlyList<ParameterAdapter>> parameterAdapters;
        private readonly Lazy<IReadOnlyList<TextFrameAdapter>> textFrameAdapters;
        private readonly Lazy<IReadOnlyList<NoteAdapter>> noteAdapters;
        /// <summary>
        /// Case-insensitive net name to nets map; several nets may share a name, so one key can
        /// hold more than one adapter.
        /// </summary>
        private readonly Lazy<MultiMapFast<string, NetAdapter>> netNameToNetsMap;
        /// <summary>
        /// Case-insensitive physical designator to parts map; building it also fills
        /// fullPinNameToPinsMap, which has no Lazy of its own.
        /// </summary>
        private readonly Lazy<MultiMapFast<string, PartAdapter>> physicalDesignatorToPartsMap;
        /// <summary>
        /// Unique id to part map; the first part seen for an id wins, and keys are compared
        /// case-sensitively, unlike the two maps above.
        /// </summary>
        private readonly Lazy<IReadOnlyDictionary<string, PartAdapter>> uniqueIdToPartMap;
        /// <summary>
        /// Generated once per adapter and copied by the copying constructor, so an adapter and
        /// those built from it report the same DM_ObjectRevisionId.
        /// </summary>
        private readonly Guid revisionId = Guid.NewGuid();
        /// <summary>
        /// Pins keyed by "physical part designator-pad designator", ignoring case; stays empty
        /// until physicalDesignatorToPartsMap.Value is first read.
        /// </summary>
        private readonly MultiMapFast<string, NetItemPinAdapter> fullPinNameToPinsMap = new MultiMapFast<string, NetItemPinAdapter>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Cached DM_ImageIndex result; 0 and 62 both count as not yet settled and lead to another
        /// computation on the next call.
        /// </summary>
        private int imageIndex;
        /// <summary>
        /// Cached SheetNumber parameter value; stays null while the parameter is missing, so
        /// PhysicalSheetNumber searches the parameters again on each call until one is found.
        /// </summary>
        private string physicalSheetNumber;

        /// <summary>
        /// Mapping of nets ids to net adapters
        /// </summary>
        private readonly Lazy<IReadOnlyDictionary<Layer3Id, NetAdapter>> netsMap;

        /// <summary>
        /// Mapping of harness net ids to net adapters
        /// </summary>
        private readonly Lazy<IReadOnlyDictionary<Layer3Id, HarnessNetAdapter>> harnessNetsMap;

        /// <summary>
        /// Mapping of nets ids to differential pair adapters.
        /// </summary>
        private readonly Lazy<IReadOnlyDictionary<Layer3Id, DifferentialPairAdapter>> netIdToDifferentialPair;

        /// <summary>
        /// Net properties cached per layer-2 object id by GetOrCreateNetProperties; the dictionary
        /// is only created on the first successful add, so it is null until then.
        /// </summary>
        private Dictionary<Layer2Id, PropertiesDataModel.NetPropertiesAdapter> objectIdToNetProperties;

        /// <summary>
        /// Binds every Lazy to this instance's Collect methods; nothing is collected until a member
        /// reads a Value. A null project throws ArgumentNullException.
        /// </summary>
        protected DocumentBaseAdapter(Layer3Id id, IProjectAdapter project)
            : base(id)
        {
            Project = project ?? throw new ArgumentNullException(nameof(project));

            // A Lazy built from a factory alone uses thread-safe execution and publication, so
            // each Collect method runs at most once per Lazy object, even under concurrent first
            // access.
            this.uniqueComponents = new Lazy<IReadOnlyList<ComponentAdapter>>(this.CollectUniqueComponents);
            this.netAdapters = new Lazy<IReadOnlyList<NetAdapter>>(this.CollectNetAdapters);
            this.busAdapters = new Lazy<IReadOnlyList<BusAdapter>>(this.CollectBusAdapters);
            this.harnessNetAdapters = new Lazy<IReadOnlyList<HarnessNetAdapter>>(this.CollectHarnessNetAdapters);
            this.netItemAdapters = new Lazy<IDMObjectsList>(this.CollectNetItemAdapters);
            this.sheetSymbolAdapters = new Lazy<IReadOnlyList<SheetSymbolAdapter>>(this.CollectSheetSymbolAdapters);
            this.harnessConnectorAdapters = new Lazy<IReadOnlyList<HarnessConnectorAdapter>>(this.CollectHarnessConnectorAdapters);
            this.blanketAdapters = new Lazy<IReadOnlyList<BlanketAdapter>>(this.CollectBlanketAdapters);
            this.differentialPairAdapters = new Lazy<IReadOnlyList<DifferentialPairAdapter>>(this.CollectDifferentialPairAdapters);
            this.parameterAdapters = new Lazy<IReadOnlyList<ParameterAdapter>>(this.CollectParameterAdapters);
            this.textFrameAdapters = new Lazy<IReadOnlyList<TextFrameAdapter>>(this.CollectTextFrameAdapters);
            this.noteAdapters = new Lazy<IReadOnlyList<NoteAdapter>>(this.CollectNoteAdapters);
            this.netNameToNetsMap = new Lazy<MultiMapFast<string, NetAdapter>>(this.CollectNetNameToNetsMap);
            this.physicalDesignatorToPartsMap = new Lazy<MultiMapFast<string, PartAdapter>>(this.CollectPhysicalDesignatorToPartsMapAndInitFullPinNameToPinsMap);
            this.uniqueIdToPartMap = new Lazy<IReadOnlyDictionary<string, PartAdapter>>(this.CollectUniqueIdToPartMap);
            this.netsMap = new Lazy<IReadOnlyDictionary<Layer3Id, NetAdapter>>(this.CollectNetsMap);
            this.harnessNetsMap = new Lazy<IReadOnlyDictionary<Layer3Id, HarnessNetAdapter>>(this.CollectHarnessNetsMap);
            this.netIdToDifferentialPair = new Lazy<IReadOnlyDictionary<Layer3Id, DifferentialPairAdapter>>(this.CollectNetIdToDifferentialPair);
        }

        /// <summary>
        /// Builds an adapter over an existing one: the item lists, the id maps and the revision id
        /// are the same objects as in documentBase, so whichever adapter reads a shared Lazy first
        /// builds it for both.
        /// </summary>
        protected DocumentBaseAdapter(Layer3Id id, DocumentBaseAdapter documentBase)
            : base(id, documentBase)
        { 
            Project = documentBase.Project;
            revisionId = documentBase.revisionId;
            uniqueComponents = documentBase.uniqueComponents;
            netAdapters = documentBase.netAdapters;
            busAdapters = documentBase.busAdapters;
            harnessNetAdapters = documentBase.harnessNetAdapters;
            netItemAdapters = documentBase.netItemAdapters;
            sheetSymbolAdapters = documentBase.sheetSymbolAdapters;
            harnessConnectorAdapters = documentBase.harnessConnectorAdapters;
            blanketAdapters = documentBase.blanketAdapters;
            differentialPairAdapters = documentBase.differentialPairAdapters;
            parameterAdapters = documentBase.parameterAdapters;
            textFrameAdapters = documentBase.textFrameAdapters;
            noteAdapters = documentBase.noteAdapters;
            // These three maps get fresh Lazy objects bound to this instance, so they are built
            // from this adapter's own DM_NetCount/DM_Nets and DM_PartCount/DM_Parts overrides
            // rather than taken from documentBase; fullPinNameToPinsMap is a fresh, empty map here
            // as well.
            netNameToNetsMap = new Lazy<MultiMapFast<string, NetAdapter>>(this.CollectNetNameToNetsMap);
            physicalDesignatorToPartsMap = new Lazy<MultiMapFast<string, PartAdapter>>(this.CollectPhysicalDesignatorToPartsMapAndInitFullPinNameToPinsMap);
            uniqueIdToPartMap = new Lazy<IReadOnlyDictionary<string, PartAdapter>>(this.CollectUniqueIdToPartMap);
            // The image index and sheet number caches are copied by value: a value already cached
            // in documentBase carries over, but later caching on either adapter does not reach the
            // other.
            imageIndex = documentBase.imageIndex;
            physicalSheetNumber = documentBase.physicalSheetNumber;
            netsMap = documentBase.netsMap;
            harnessNetsMap = documentBase.harnessNetsMap;
            netIdToDifferentialPair = documentBase.netIdToDifferentialPair;
        }

        /// <summary>
        /// Never null: the first constructor rejects null and the copying constructor takes the
        /// parent's project.
        /// </summary>
        public IProjectAdapter Project { get; }

        /// <summary>
        /// Walks DM_Components in index order and keeps the first component for each
        /// DM_DesignItemID; for example, ids A, B, A give two entries, A then B, in that order.
        /// </summary>
        private IReadOnlyList<ComponentAdapter> CollectUniqueComponents()
        {
            var uniqueComponents = new List<ComponentAdapter>();
            var uniqueIds = new HashSet<string>();
            foreach (var component in DM_ComponentCount().GetObjectAdapters<ComponentAdapter>(this.DM_Components))
            {
                if (uniqueIds.Add(component.DM_DesignItemID()))
                {
                    uniqueComponents.Add(component);
                }
            }

            return uniqueComponents;
        }

        /// <summary>
        /// Supplies the list behind DM_Nets, DM_NetCount and CollectNetsMap, and so behind GetNet.
        /// </summary>
        protected abstract IReadOnlyList<NetAdapter> CollectNetAdapters();

        /// <summary>
        /// Enumerates through DM_NetCount/DM_Nets rather than netAdapters, so a derived override of
        /// DM_Nets decides the content; nets named VCC and vcc land under one key.
        /// </summary>
        private MultiMapFast<string, NetAdapter> CollectNetNameToNetsMap()
        {
            var netNameToNet = new MultiMapFast<string, NetAdapter>(StringComparer.OrdinalIgnoreCase);
            foreach (var net in this.DM_NetCount().GetObjectAdapters<NetAdapter>(this.DM_Nets))
            {
                netNameToNet.Add(net.DM_NetName(), net);
            }

            return netNameToNet;
        }

        protected abstract IReadOnlyList<BusAdapter> CollectBusAdapters();

        protected abstract IReadOnlyList<HarnessNetAdapter> CollectHarnessNetAdapters();

        /// <summary>
        /// Supplies the single list from which both ports and cross-sheet connectors are read, with
        /// the object type passed along on each lookup.
        /// </summary>
        protected abstract IDMObjectsList CollectNetItemAdapters();

        /// <summary>
        /// A single pass over the parts fills two maps: the returned designator map and, as a side
        /// effect, fullPinNameToPinsMap. A pin whose DM_PhysicalPartDesignator is U1 and which maps
        /// to pads 3 and 4 is stored under U1-3 and U1-4. Because the side effect sits inside this
        /// Lazy's factory, it runs once per adapter.
        /// </summary>
        private MultiMapFast<string, PartAdapter> CollectPhysicalDesignatorToPartsMapAndInitFullPinNameToPinsMap()
        {
            var physicalDesignatorToPart = new MultiMapFast<string, PartAdapter>(StringComparer.OrdinalIgnoreCase);
            foreach (var part in this.DM_PartCount().GetObjectAdapters<PartAdapter>(this.DM_Parts))
            {
                physicalDesignatorToPart.Add(part.DM_PhysicalDesignator(), part);
                foreach (NetItemPinAdapter pin in part.DM_PinCount().GetObjectAdapters<NetItemPinAdapter>(part.DM_Pins))
                {
                    // A pin with several mapped pad designators is indexed under each of them; a
                    // pin with none is not indexed at all.
                    foreach (string padDesignator in pin.GetMappedPinDesignators("PCBLIB"))
                    {
                        this.fullPinNameToPinsMap.Add($"{pin.DM_PhysicalPartDesignator()}-{padDesignator}", pin);
                    }
                }
            }

            return physicalDesignatorToPart;
        }

        /// <summary>
        /// The ContainsKey check keeps the first part for each DM_UniqueId, so repeated ids do not
        /// throw; a null unique id makes ContainsKey throw ArgumentNullException.
        /// </summary>
        private IReadOnlyDictionary<string, PartAdapter> CollectUniqueIdToPartMap()
        {
            var uniqueIdToPart = new Dictionary<string, PartAdapter>();
            foreach (var part in this.DM_PartCount().GetObjectAdapters<PartAdapter>(this.DM_Parts))
            {
                string uniqueId = part.DM_UniqueId();

                if (!uniqueIdToPart.ContainsKey(uniqueId))
                {
                    uniqueIdToPart.Add(uniqueId, part);
                }
            }

            return uniqueIdToPart;
        }

        protected abstract IReadOnlyList<SheetSymbolAdapter> CollectSheetSymbolAdapters();

        protected abstract IReadOnlyList<HarnessConnectorAdapter> CollectHarnessConnectorAdapters();

        protected abstract IReadOnlyList<BlanketAdapter> CollectBlanketAdapters();

        protected abstract IReadOnlyList<DifferentialPairAdapter> CollectDifferentialPairAdapters();

        protected abstract IReadOnlyList<ParameterAdapter> CollectParameterAdapters();

        protected abstract IReadOnlyList<TextFrameAdapter> CollectTextFrameAdapters();

        protected abstract IReadOnlyList<NoteAdapter> CollectNoteAdapters();

        public abstract string DM_FullPath();

        public abstract string DM_FileName();

        public abstract IDocument DM_ChildDocuments(int argIndex);

        public abstract IDocument DM_ChildDocumentsIgnoreScope(int argIndex);

        public abstract IDocument DM_ParentDocuments(int argIndex);

        public abstract ISheetSymbol DM_ParentSheetSymbols(int argIndex);

        public abstract IComponent DM_Components(int argIndex);

        public abstract IPart DM_Parts(int argIndex);

        public abstract IPart DM_PartsAnnotate(int argIndex);

        public abstract IRule DM_Rules(int argIndex);

        public abstract IChannelClass DM_ChannelClasses(int argIndex);

        public abstract IComponentClass DM_ComponentClasses(int argIndex);

        public abstract INetClass DM_NetClasses(int argIndex);

        public abstract IObjectClassCluster DM_ClassClusters(int argIndex);

        public abstract IRoom DM_Rooms(int argIndex);

        public abstract int DM_ChildDocumentCount();

        public abstract int DM_ChildDocumentCountIgnoreScope();

        public abstract int DM_ParentDocumentCount();

        public abstract int DM_ParentSheetSymbolCount();

        public abstract int DM_ComponentCount();

        public abstract int DM_PartCount();

        public abstract int DM_PartAnnotateCount();

        public abstract int DM_RuleCount();

        public abstract int DM_ChannelClassCount();

        public abstract int DM_ComponentClassCount();

        public abstract int DM_NetClassCount();

        public abstract int DM_ClassClusterCount();

        public abstract int DM_RoomCount();

        public abstract int DM_IndentLevel();

        public abstract bool DM_ScrapCompile(bool argForceCompile);

        public abstract bool DM_ScrapCompileWithOptions(bool argForceCompile, string argOptions);

        public abstract bool DM_NeedsScrapCompile();

        public abstract bool DM_SpatialAnalysis(bool argForce, bool argAllowAbort, bool argAbortOnMouseMove);

        public abstract string DM_DocumentID();

        /// <summary>The unique id of the sheet the document stands for; none for a document without a sheet.</summary>
        public virtual string DM_UniqueId() => GetSourceObject()?.GetUniqueId();

        public abstract bool DM_IsDocumentFileLessEditing();

        public abstract IDifferentialPairClass DM_DifferentialPairClasses(int argIndex);

        public abstract int DM_DifferentialPairClassCount();

        public abstract bool DM_IsDeviceSheet();

        public abstract IReuseBlocks DM_ReuseBlocks();

        internal override IDMObjectType ObjectType()
        {
            return IDMObjectType.eDocument;
        }

        /// <summary>
        /// Virtual, so a derived adapter can supply other compiled data to the occurrence lookups
        /// below; here it is the project's data.
        /// </summary>
        protected virtual CompiledData GetCompiledData()
        {
            return this.Project.CompiledData;
        }

        public IReadOnlyList<NetAdapter> GetNetAdapters()
        {
            return this.netAdapters.Value;
        }

        /// <summary>
        /// The harness net list is returned as IReadOnlyList&lt;NetAdapter&gt; through interface
        /// covariance; its items are still HarnessNetAdapter instances.
        /// </summary>
        public IReadOnlyList<NetAdapter> GetHarnessNetAdapters()
        {
            return this.harnessNetAdapters.Value;
        }

        /// <summary>
        /// Forces CollectNetItemAdapters to run for derived classes that depend on its results; the
        /// IsValueCreated check only skips the read, since reading Value again would not rerun the
        /// factory.
        /// </summary>
        protected void InitNetItemsIfNeeded()
        {
            if (!this.netItemAdapters.IsValueCreated)
            {
                // Just need to initiate.
                _ = this.netItemAdapters.Value;
            }
        }

        /// <summary>
        /// Must run before fullPinNameToPinsMap is read, because that map is only filled while
        /// physicalDesignatorToPartsMap is being built.
        /// </summary>
        private void InitFullPinNameToPinsMapIfNeeded()
        {
            if (!this.physicalDesignatorToPartsMap.IsValueCreated)
            {
                // Just need to initiate.
                _ = this.physicalDesignatorToPartsMap.Value;
            }
        }

        /// <summary>
        /// Indexes the lazily collected parameter list; an index outside 0..DM_ParameterCount()-1
        /// throws from the list.
        /// </summary>
        public override IParameter DM_Parameters(int argIndex)
        {
            return this.parameterAdapters.Value[argIndex];
        }

        public override int DM_ParameterCount()
        {
            return this.parameterAdapters.Value.Count;
        }

        /// <summary>
        /// The physical instance name is null unless a derived class overrides
        /// DM_PhysicalInstanceName; it is passed together with the file name.
        /// </summary>
        public override string DM_LongDescriptorString()
        {
            return ObjectsDescriptorsUtils.GetDocumentDescriptor(this.DM_PhysicalInstanceName(), this.DM_FileName());
        }

        /// <summary>
        /// A document has no owner document; DM_OwnerDocumentName reports the file name in its
        /// place.
        /// </summary>
        public override IDocument DM_OwnerDocument()
        {
            return null;
        }

        public override string DM_OwnerDocumentName()
        {
            return this.DM_FileName();
        }

        /// <summary>
        /// Only parameters originally owned by a DocumentAdapter are computed here, with this
        /// adapter's parameter list and the project's data, options and annotations; a physical
        /// document supplies its hierarchy path, any other document the empty path. Parameters of
        /// other owners go to the base implementation.
        /// </summary>
        public override string DM_CalculateParameterValue(IParameter argParameter)
        {
            if (argParameter.DM_OriginalOwner() is DocumentAdapter documentAdapter)
            {
                var documentPhysicalAdapter = documentAdapter as DocumentPhysicalAdapter;
                HierarchyPath hierarchyPath = documentPhysicalAdapter?.HierarchyPath ?? HierarchyPath.Empty;
                return GetCalculatedParameterValue(
                    argParameter,
                    GetObjectId(),
                    this.parameterAdapters.Value,
                    Project.ProjectData,
                    documentAdapter.Schematic,
                    hierarchyPath,
                    Project.ProjectOptions,
                    Project.Annotations,
                    Project.OrigProjectProvider);
            }

            return base.DM_CalculateParameterValue(argParameter);
        }

        /// <summary>
        /// Returns null when no parameter matches the name, and the parameter's value otherwise.
        /// </summary>
        public override string DM_GetStringParameterValue(string argParameterName)
        {
            return DM_GetParameterByName(argParameterName)?.DM_Value();
        }

        /// <summary>
        /// Linear, case-insensitive search; if two parameters differ only in case, the one earlier
        /// in the list wins.
        /// </summary>
        public override IParameter DM_GetParameterByName(string argParameterName)
        {
            return this.parameterAdapters.Value.FirstOrDefault(p => string.Equals(p.DM_Name(), argParameterName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Explicit interface member: gives the original project when it implements IDXPProject,
        /// and null otherwise.
        /// </summary>
        IDXPProject IDXPDocument.DM_Project()
        {
            return this.DM_Project() as IDXPProject;
        }

        public virtual bool DM_DocumentIsLoaded()
        {
            return true;
        }

        public virtual bool DM_LoadDocument()
        {
            return true;
        }

        public string DM_DocumentKind()
        {
            return "SCH";
        }

        public override int DM_ImageIndex()
        {
            // The 'DM_ImageIndex' is called multiple times on some documents, and this causes the calculations of the index to be repeated.
            // To cope with this issue, store the index locally for later re-use.
            if (this.imageIndex != 0 && this.imageIndex != 62)
            {
                return this.imageIndex;
            }

            // Reached when nothing is cached yet or the cached value is 62; any base result other
            // than 62 is final and returned at once.
            this.imageIndex = base.DM_ImageIndex();
            if (this.imageIndex != 62)
            {
                return this.imageIndex;
            }

            // Fallback for a base result of 62: the helper maps the document kind "SCH" to an
            // index. Without SchCompilator.Instance or its helper the field keeps 62, so the next
            // call runs base.DM_ImageIndex again.
            if (SchCompilator.Instance?.GetIDMObjectHelper() is IDMObjectHelper helper)
            {
                this.imageIndex = helper.GetImageIndexFromDocumentKind(this.DM_DocumentKind());
            }

            return this.imageIndex;
        }

        public bool DM_IsPrimaryImplementationDocument()
        {
            return false;
        }

        public virtual IDocument DM_LogicalDocument()
        {
            return null;
        }

        /// <summary>
        /// The IProject reported to callers is the original project from the provider, not this
        /// adapter's IProjectAdapter.
        /// </summary>
        public IProject DM_Project()
        {
            return this.Project.OrigProjectProvider.OriginalProject;
        }

        public virtual bool DM_IsPhysicalDocument()
        {
            return false;
        }

        public virtual string DM_PhysicalInstancePath()
        {
            return null;
        }

        public virtual string DM_PhysicalInstanceName()
        {
            return null;
        }

        public virtual string DM_PhysicalRoomName()
        {
            return null;
        }

        public virtual IDocument DM_PhysicalDocumentParent()
        {
            return null;
        }

        public virtual int DM_PhysicalDocumentCount()
        {
            return 0;
        }

        public int DM_CurrentInstanceNumber()
        {
            return 0;
        }

        /// <summary>
        /// Without channel information the document reports the project options' no-channel index.
        /// </summary>
        public virtual int DM_ChannelIndex()
        {
            return this.Project.ProjectOptions.GetNoChannelIndex();
        }

        public virtual string DM_ChannelPrefix()
        {
            return null;
        }

        public TChannelRoomNamingStyle DM_ChannelRoomNamingStyle()
        {
            return this.Project.ProjectOptions.ChannelRoomNamingStyle;
        }

        /// <summary>
        /// Ports come from the shared net item list, read at argIndex with the port object type;
        /// DM_PortCount counts with the same type.
        /// </summary>
        public virtual INetItem DM_Ports(int argIndex)
        {
            return this.netItemAdapters.Value.Get<NetItemAdapter>(argIndex, IDMObjectType.ePort);
        }

        public virtual ICrossSheet DM_CrossSheetConnectors(int argIndex)
        {
            return this.netItemAdapters.Value.Get<NetItemCrossSheetAdapter>(argIndex, IDMObjectType.eCrossSheet);
        }

        /// <summary>
        /// Indexes the components deduplicated by design item id, so argIndex ranges over
        /// DM_UniqueComponentCount(), not DM_ComponentCount().
        /// </summary>
        public IComponent DM_UniqueComponents(int argIndex) => this.uniqueComponents.Value[argIndex];

        public virtual IBus DM_Buses(int argIndex) => this.busAdapters.Value[argIndex];

        /// <summary>
        /// No unique parts are kept: this accessor returns null and DM_UniquePartCount returns 0.
        /// </summary>
        public IPart DM_UniqueParts(int argIndex) => null;

        public virtual ISheetSymbol DM_SheetSymbols(int argIndex) => this.sheetSymbolAdapters.Value[argIndex];

        /// <summary>
        /// DM_Nets reads netAdapters while the name map enumerates through DM_Nets, so an override
        /// here changes what GetNetsByNetName finds.
        /// </summary>
        public virtual INet DM_Nets(int argIndex) => this.netAdapters.Value[argIndex];

        public ITextFrame DM_TextFrames(int argIndex) => this.textFrameAdapters.Value[argIndex];

        public INote DM_Notes(int argIndex) => this.noteAdapters.Value[argIndex];

        public virtual IDifferentialPair DM_DifferentialPairs(int argIndex) => this.differentialPairAdapters.Value[argIndex];

        public IVHDLEntity DM_VHDLEntities(int argIndex) => null;

        public IConstraintGroup DM_ConstraintGroups(int argIndex) => throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_ConstraintGroups), this);

        public virtual int DM_PortCount() => this.netItemAdapters.Value.Count(IDMObjectType.ePort);

        public virtual int DM_CrossSheetConnectorCount() => this.netItemAdapters.Value.Count(IDMObjectType.eCrossSheet);

        public int DM_UniqueComponentCount() => this.uniqueComponents.Value.Count;

        public virtual int DM_BusCount() => this.busAdapters.Value.Count;

        public int DM_UniquePartCount() => 0;

        public virtual int DM_SheetSymbolCount() => this.sheetSymbolAdapters.Value.Count;

        public virtual int DM_NetCount() => this.netAdapters.Value.Count;

        public int DM_TextFrameCount() => this.textFrameAdapters.Value.Count;

        public int DM_NoteCount() => this.noteAdapters.Value.Count;

        public virtual int DM_DifferentialPairCount() => this.differentialPairAdapters.Value.Count;

        public int DM_VHDLEntityCount() => 0;

        public int DM_ConstraintGroupCount() => throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_ConstraintGroupCount), this);

        public string DM_ModelKind()
        {
            return "SCH";
        }

        public virtual void DM_UpdateDateModified()
        {
        }

        public virtual bool DM_Compile()
        {
            throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_Compile), this);
        }

        public virtual IViolation DM_CreateViolation(TErrorKind argErrorKind, string argErrorString)
        {
            throw ExceptionUtils.CreateInvalidOperationException($"Not implemented: {nameof(IDocument)}.{nameof(DM_CreateViolation)}", this);
        }

        public bool DM_DocumentIsTextual()
        {
            return false;
        }

        public virtual ISignalManager DM_SignalManager()
        {
            return null;
        }

        public int DM_SpatialAnalysisForTest()
        {
            // No operation performed here.
            return 0;
        }

        public virtual INet DM_HarnessNets(int argIndex)
        {
            return this.harnessNetAdapters.Value[argIndex];
        }

        public virtual int DM_HarnessNetCount()
        {
            return this.harnessNetAdapters.Value.Count;
        }

        public virtual ISheetSymbol DM_HarnessConnectors(int argIndex) => this.harnessConnectorAdapters.Value[argIndex];

        public virtual int DM_HarnessConnectorCount() => this.harnessConnectorAdapters.Value.Count;

        public virtual string DM_GetItemRevisionGUID() => null;

        public virtual void DM_SetItemRevisionGUID(string argS)
        {
        }

        public virtual IBlanket DM_Blankets(int argIndex)
        {
            return this.blanketAdapters.Value[argIndex];
        }

        public virtual int DM_BlanketCount()
        {
            return this.blanketAdapters.Value.Count;
        }

        /// <summary>
        /// Gathers capabilities from each component in DM_Components; a configurator name has its
        /// spaces replaced with underscores, so "My Config" becomes "Configurator:My_Config".
        /// Always returns true, even when nothing is added.
        /// </summary>
        public bool DM_GetRequiredCapabilities(ICapabilityList argCapabilities)
        {
            foreach (var component in this.DM_ComponentCount().GetObjects(this.DM_Components))
            {
                string configuratorName = component.DM_ConfiguratorName();
                if (configuratorName != null)
                {
                    argCapabilities.AddFromString($"Configurator:{configuratorName.Replace(' ', '_')}");
                    // Compared ignoring case; this configurator also adds one toolchain
                    // capability, built with the same space-to-underscore rule.
                    if (configuratorName.Equals("WB_ASP", StringComparison.OrdinalIgnoreCase))
                    {
                        argCapabilities.AddFromString($"Toolchain:{"TASKING CHC".Replace(' ', '_')}");
                    }
                }

                // Components carrying a NEXUS_CORE parameter get device capabilities added by the
                // helper; the step is skipped when no helper is available.
                if (component.DM_GetParameterByName("NEXUS_CORE") != null)
                {
                    if (SchCompilator.Instance?.GetIDMObjectHelper() is IDMObjectHelper helper)
                    {
                        helper.PartProperties_GetCapabilitiesByDeviceName(component as IPartProperties, argCapabilities);
                    }
                }
            }

            return true;
        }

        public int DM_FSMStateCount()
        {
            throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_FSMStateCount), this);
        }

        public IDM_FSMState DM_FSMState(int argIndex)
        {
            throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_FSMState), this);
        }

        public int DM_FSMTransitionCount()
        {
            throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_FSMTransitionCount), this);
        }

        public IDM_FSMTransition DM_FSMTransition(int argIndex)
        {
            throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_FSMTransition), this);
        }

        public INetItem DM_FSMClockPort()
        {
            throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_FSMClockPort), this);
        }

        public INetItem DM_FSMResetPort()
        {
            throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_FSMResetPort), this);
        }

        public bool DM_SmartLoad()
        {
            return true;
        }

        /// <summary>
        /// Fixed default sheet size; derived classes can override both dimensions.
        /// </summary>
        public virtual int DM_SheetSizeX()
        {
            return 1150;
        }

        public virtual int DM_SheetSizey()
        {
            return 760;
        }

        public virtual IDocument DM_PhysicalDocument(int argIndex) => null;

        public virtual void DM_DocumentLoaded()
        {
        }

        /// <summary>
        /// Resolves the server document through the global client using this adapter's full path.
        /// </summary>
        public IServerDocument DM_ServerDocument()
        {
            return DXP.GlobalVars.Client.GetDocumentByPath(this.DM_FullPath());
        }

        public bool DM_IsRequired()
        {
            return false;
        }

        public virtual bool DM_OpenAndFocusDocument()
        {
            return false;
        }

        public string DM_GetState_DocDisplayName()
        {
            return this.DM_FileName();
        }

        public virtual IDocumentAnnotationOptions DM_AnnotationOptions()
        {
            throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_AnnotationOptions), this);
        }

        public string DM_ObjectRevisionId()
        {
            return this.revisionId.ToString();
        }

        public virtual IDocument DM_GetDocumentForECO()
        {
            return this.CreateDocumentForECO();
        }

        public virtual IReferenceObjectManager DM_GetReferenceObjectManager()
        {
            return null;
        }

        public virtual int PhysicalDocumentIndex()
        {
            return 1;
        }

        public virtual string PhysicalDocumentNumber()
        {
            return string.Empty;
        }

        public string PhysicalSheetNumber()
        {
            return this.physicalSheetNumber ?? (this.physicalSheetNumber = this.DM_GetParameterByName("SheetNumber")?.DM_Value());
        }

        public virtual string PhysicalInstanceUniqueIdPath()
        {
            return string.Empty;
        }

        /// <summary>
        /// Lookup ignores case; a null or unknown name gives an empty sequence, never null. The
        /// stored NetAdapter sequence is returned as IDDMNet through covariance.
        /// </summary>
        public IEnumerable<IDDMNet> GetNetsByNetName(string netName)
        {
            if (netName != null && this.netNameToNetsMap.Value.TryGetValue(netName, out IEnumerable<NetAdapter> nets))
            {
                return nets;
            }

            return Enumerable.Empty<IDDMNet>();
        }

        /// <summary>
        /// Same contract as GetNetsByNetName, applied to physical designators; reading this map
        /// also fills the pin map.
        /// </summary>
        public IEnumerable<IDDMPart> GetPartsByPhysicalDesignator(string physicalDesignator)
        {
            if (physicalDesignator != null && this.physicalDesignatorToPartsMap.Value.TryGetValue(physicalDesignator, out IEnumerable<PartAdapter> parts))
            {
                return parts;
            }

            return Enumerable.Empty<IDDMPart>();
        }

        /// <summary>
        /// fullPinNameToPinsMap has no Lazy guard, so the designator map is forced first; "u1-3"
        /// then matches pins stored under "U1-3" because the map ignores case.
        /// </summary>
        public IEnumerable<IDDMPin> GetPinsByFullPadName(string fullPinName)
        {
            if (fullPinName != null)
            {
                this.InitFullPinNameToPinsMapIfNeeded();
                if (this.fullPinNameToPinsMap.TryGetValue(fullPinName, out IEnumerable<NetItemPinAdapter> pins))
                {
                    return pins;
                }
            }

            return Enumerable.Empty<IDDMPin>();
        }

        /// <summary>
        /// Case-sensitive lookup; a null id returns false with part set to null and never reaches
        /// the dictionary.
        /// </summary>
        public bool TryGetPartByUniqueId(string uniqueId, out IDDMPart part)
        {
            if (uniqueId != null && uniqueIdToPartMap.Value.TryGetValue(uniqueId, out PartAdapter partAdapter))
            {
                part = partAdapter;
                return true;
            }

            part = null;
            return false;
        }

        /// <summary>
        /// Dictionary.Add requires every net in netAdapters to have a distinct Id; a repeated Id
        /// throws ArgumentException when the map is first read.
        /// </summary>
        protected virtual IReadOnlyDictionary<Layer3Id, NetAdapter> CollectNetsMap()
        {
            var result = new Dictionary<Layer3Id, NetAdapter>();
            foreach (var net in this.netAdapters.Value)
            {
                result.Add(net.Id, net);
            }

            return result;
        }

        /// <summary>
        /// Same rule as CollectNetsMap, applied to the harness nets.
        /// </summary>
        protected virtual IReadOnlyDictionary<Layer3Id, HarnessNetAdapter> CollectHarnessNetsMap()
        {
            var result = new Dictionary<Layer3Id, HarnessNetAdapter>();
            foreach (var net in this.harnessNetAdapters.Value)
            {
                result.Add(net.Id, net);
            }

            return result;
        }

        /// <summary>
        /// Maps both the positive and the negative net of each pair to that pair; a net that is not
        /// a NetAdapter is skipped. Since Add is used, each net id may appear only once across all
        /// pairs, or the first read of the map throws ArgumentException.
        /// </summary>
        private IReadOnlyDictionary<Layer3Id, DifferentialPairAdapter> CollectNetIdToDifferentialPair()
        {
            var result = new Dictionary<Layer3Id, DifferentialPairAdapter>();
            foreach (DifferentialPairAdapter differentialPairAdapter in differentialPairAdapters.Value)
            {
                if (differentialPairAdapter.DM_PositiveNet() is NetAdapter positiveNetAdapter)
                {
                    result.Add(positiveNetAdapter.Id, differentialPairAdapter);
                }

                if (differentialPairAdapter.DM_NegativeNet() is NetAdapter negativeNetAdapter)
                {
                    result.Add(negativeNetAdapter.Id, differentialPairAdapter);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the adapter cached for the object's layer-2 id, or calls the generator and
        /// caches its result; a null result is not cached, so the generator runs again on the next
        /// request for that object.
        /// </summary>
        private Melnotro.Sch.Compilation.Adapters.PropertiesDataModel.NetPropertiesAdapter GetOrCreateNetProperties(
            (Layer2Id ObjectLayer2Id, TObjectId ObjectId) objectDetails,
            Func<(Layer2Id ObjectLayer2Id, TObjectId ObjectId), PropertiesDataModel.NetPropertiesAdapter> netPropertiesGenerator)
        {
            PropertiesDataModel.NetPropertiesAdapter netPropertiesAdapter;
            if (this.objectIdToNetProperties == null || !this.objectIdToNetProperties.TryGetValue(objectDetails.ObjectLayer2Id, out netPropertiesAdapter))
            {
                netPropertiesAdapter = netPropertiesGenerator(objectDetails);

                if (netPropertiesAdapter != null)
                {
                    this.AddNetProperties(objectDetails.ObjectLayer2Id, netPropertiesAdapter);
                }
            }

            return netPropertiesAdapter;
        }

        /// <summary>
        /// Add throws on an id already present; GetOrCreateNetProperties only calls it after a
        /// failed lookup.
        /// </summary>
        private void AddNetProperties(Layer2Id objectId, PropertiesDataModel.NetPropertiesAdapter netProperties)
        {
            if (this.objectIdToNetProperties == null)
            {
                this.objectIdToNetProperties = new Dictionary<Layer2Id, PropertiesDataModel.NetPropertiesAdapter>();
            }

            this.objectIdToNetProperties.Add(objectId, netProperties);
        }

        /// <summary>
        /// Null when either the occurrence or its net cannot be found; both are needed to build the
        /// properties adapter.
        /// </summary>
        private PropertiesDataModel.NetPropertiesAdapter CreateNetProperties((Layer2Id ObjectLayer2Id, TObjectId ObjectId) objectDetails)
        {
            var netAdapter = this.GetNet(objectDetails, out ObjectInfo objectOccurrence);
            if (netAdapter == null || objectOccurrence == null)
            {
                return null;
            }

            return this.CreateNetPropertiesAdapter(objectOccurrence, netAdapter);
        }

        /// <summary>
        /// Picks one occurrence of the object, then looks up its global signal id: an occurrence
        /// with a harness entries path, even an empty one, resolves in the harness net map, any
        /// other in the net map. Returns null when no occurrence qualifies or the id is not mapped.
        /// </summary>
        private NetAdapter GetNet((Layer2Id ObjectLayer2Id, TObjectId ObjectId) objectDetails, out ObjectInfo objectOccurrenceToUse)
        {
            objectOccurrenceToUse = this.GetObjectOccurrenceToUse(objectDetails);
            if (objectOccurrenceToUse == null)
            {
                return null;
            }

            Layer3Id netId = objectOccurrenceToUse.GlobalSignal.Id;
            if (objectOccurrenceToUse.HarnessEntriesPath != null)
            {
                return this.GetHarnessNet(netId);
            }

            return this.GetNet(netId);
        }

        /// <summary>
        /// Chooses among the compiled occurrences of one object. The first occurrence fixes the
        /// hierarchy path: its schematic must resolve to a DocumentLogicalAdapter in the project's
        /// main path, otherwise the loop stops with no result, and the path comes from
        /// GetHierarchyPathToLookFor. Only occurrences on that path are considered afterwards.
        /// </summary>
        private ObjectInfo GetObjectOccurrenceToUse((Layer2Id ObjectLayer2Id, TObjectId ObjectId) objectDetails)
        {
            ObjectInfo objectOccurrenceToUse = null;

            var objectOccurrencesCollector = this.GetCompiledData().GetObjectsOccurrencesCollector();
            var objectOccurrences = objectOccurrencesCollector.GetObjectOccurrences(objectDetails.ObjectLayer2Id, objectDetails.ObjectId);

            HierarchyPath hierarchyPathToLookFor = null;
            int lowestRepeatValue = int.MaxValue;

            foreach (ObjectInfo objectOccurrence in objectOccurrences)
            {
                if (hierarchyPathToLookFor == null)
                {
                    var objectDocumentAdapter = this.Project.GetDocumentByPath(objectOccurrence.Value.GetSchematicFilePath()) as DocumentLogicalAdapter;
                    var objectDocumentLogicalAdapter = objectDocumentAdapter as DocumentLogicalAdapter;
                    if (objectDocumentAdapter == null || !this.Project.ProjectStructure.IsSchematicInMainPath(objectDocumentLogicalAdapter.Schematic.Id))
                    {
                        break;
                    }

                    hierarchyPathToLookFor = this.GetHierarchyPathToLookFor(objectDocumentLogicalAdapter);
                }

                if (!objectOccurrence.HierarchyPath.Equals(hierarchyPathToLookFor))
                {
                    continue;
                }

                // Harness occurrences qualify only with an empty harness entries path, bus
                // occurrences only with signal index -2, repeated occurrences by lowest repeat
                // value, and occurrences with none of these always.
                if (objectOccurrence.HarnessEntriesPath != null)
                {
                    if (objectOccurrence.HarnessEntriesPath.IsEmpty())
                    {
                        objectOccurrenceToUse = objectOccurrence;
                    }
                }
                else
                {
                    if (objectOccurrence.BusSignalIndex != null)
                    {
                        if (objectOccurrence.BusSignalIndex.Value == -2)
                        {
                            objectOccurrenceToUse = objectOccurrence;
                        }
                    }
                    else
                    {
                        // Among repeated occurrences the lowest repeat value wins: values 3 then 1
                        // select the second occurrence, and a later 2 does not replace it.
                        int? repeatValue = objectOccurrence.RepeatValue;

                        if (repeatValue != null)
                        {
                            if (repeatValue.Value < lowestRepeatValue)
                            {
                                lowestRepeatValue = repeatValue.Value;
                                objectOccurrenceToUse = objectOccurrence;
                            }
                        }
                        else
                        {
                            objectOccurrenceToUse = objectOccurrence;
                        }
                    }
                }

                // Early exit only while no repeat value has been seen; once one has, the loop runs
                // to the end, so a lower repeat value can still win, and a later qualifying plain,
                // bus or harness occurrence replaces the choice.
                if (objectOccurrenceToUse != null && lowestRepeatValue == int.MaxValue)
                {
                    break;
                }
            }

            return objectOccurrenceToUse;
        }

        protected virtual PropertiesDataModel.NetPropertiesAdapter CreateNetPropertiesAdapter(ObjectInfo objectOccurrence, NetAdapter baseNet)
        {
            return new PropertiesDataModel.NetPropertiesAdapter(objectOccurrence, baseNet, this);
        }

        /// <summary>
        /// Uses the first physical instance of the object's logical document; First throws
        /// InvalidOperationException if the document has none. Virtual, so a derived class can
        /// choose another instance.
        /// </summary>
        protected virtual HierarchyPath GetHierarchyPathToLookFor(DocumentLogicalAdapter objectDocument)
        {
            return objectDocument.GetDocumentPhysicalAdapters().First().HierarchyPath;
        }

        /// <summary>
        /// Returns null for an id missing from netsMap instead of throwing.
        /// </summary>
        public virtual NetAdapter GetNet(Layer3Id netId)
        {
            this.netsMap.Value.TryGetValue(netId, out var result);
            return result;
        }

        /// <summary>
        /// Returns null for an id missing from harnessNetsMap instead of throwing.
        /// </summary>
        public virtual HarnessNetAdapter GetHarnessNet(Layer3Id harnessNetId)
        {
            this.harnessNetsMap.Value.TryGetValue(harnessNetId, out var result);
            return result;
        }

        /// <summary>
        /// Null when the net belongs to no differential pair.
        /// </summary>
        public DifferentialPairAdapter GetDifferentialPair(Layer3Id netId)
        {
            this.netIdToDifferentialPair.Value.TryGetValue(netId, out var result);
            return result;
        }

        /// <summary>
        /// Converts the handle into layer-2 and object ids through the compiled occurrence data,
        /// then serves cached or newly created net properties; null when no net can be resolved.
        /// </summary>
        public INetProperties DM_GetNetProperties(string objectHandle)
        {
            var objectDetails = this.GetCompiledData().GetObjectsOccurrencesCollector().GetObjectDetails(objectHandle);
            return this.GetOrCreateNetProperties(objectDetails, this.CreateNetProperties);
        }

        // This version keeps no constraints (see NetPropertiesAdapter): a directive has no properties here.
        public RT_PropertiesDataModel.IDirectiveProperties DM_GetDirectiveProperties(string objectHandle) => null;

        /// <summary>
        /// Resolves the same net as DM_GetNetProperties without building or caching a properties
        /// adapter; the chosen occurrence is discarded.
        /// </summary>
        public INet DM_GetNet(string objectHandle)
        {
            var objectDetails = this.GetCompiledData().GetObjectsOccurrencesCollector().GetObjectDetails(objectHandle);
            return this.GetNet(objectDetails, out _);
        }
    }
}
