/*
 * Exposes one schematic sheet through the workspace document interface, turning the sheet's
 * parameters, text frames, notes, components and parts into adapter objects and answering the
 * counting and indexed-access queries made on the document. Parent lists, child lists and
 * components are built lazily on first use. Every part accessor forces component collection first,
 * so any parts registered through AddPartAdapter while that collection runs are already in the
 * list when it is read. DM_Compile drops the cached components and parts so the next query
 * rebuilds them. Loading and scrap compiling go through the resolved workspace, project, data
 * model and dynamic compilator services, keyed by the sheet's file path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Compiler;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Core;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Extensions;
using Melnotro.Sch.Layer2Base.Utils;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Utils;
using DMObjectInteraction.Interfaces;
using NLog;
using Rt_Schematic;
using Rt_UnifiedDataModel;
using RT_ClientServerInterface;
using RT_SchDataModel;
using RT_Workspace;
using SCH;

namespace Melnotro.Sch.Compilation.Adapters
{
    public abstract class DocumentAdapter : DocumentBaseAdapter
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Source of the handle, file path, unique id, parameters, compile masks and device-sheet
        /// flag this adapter reports.
        /// </summary>
        public readonly SchematicData Schematic;

        /// <summary>
        /// Parent schematics come from the subclass factory. Child schematics come from the project
        /// structure, once honouring scope and once ignoring it. Each list is computed on first
        /// access and then cached for the adapter's lifetime.
        /// </summary>
        protected readonly Lazy<IReadOnlyList<SchematicEntryInfo>> ParentSchematics;
        protected readonly Lazy<IReadOnlyList<SchematicEntryInfo>> ChildSchematics;
        protected readonly Lazy<IReadOnlyList<SchematicEntryInfo>> ChildSchematicsIgnoreScope;
        /// <summary>
        /// Filled from outside through AddParentSheetSymbol, so its count and contents depend on
        /// who has registered with this document so far.
        /// </summary>
        protected readonly List<SheetSymbolAdapter> ParentSheetSymbols = new List<SheetSymbolAdapter>();

        protected abstract IReadOnlyList<SchematicEntryInfo> ParentSchematicsFactory();

        private readonly List<PartAdapter> partAdapters = new List<PartAdapter>();
        private readonly SignalManagerAdapter signalManagerAdapter;
        /// <summary>
        /// Not readonly because DM_Compile installs a fresh lazy to force recollection.
        /// </summary>
        private Lazy<IReadOnlyList<ComponentAdapter>> componentAdapters;
        /// <summary>
        /// Null means the filtered list has not been built since construction or the last
        /// DM_Compile.
        /// </summary>
        private List<PartAdapter> partAnnotateAdapters;

        protected DocumentAdapter(Layer3Id id, IProjectAdapter project, SchematicData schematic)
            : base(id, project)
        {
            Schematic = schematic;

            ParentSchematics = new Lazy<IReadOnlyList<SchematicEntryInfo>>(ParentSchematicsFactory);
            ChildSchematics = new Lazy<IReadOnlyList<SchematicEntryInfo>>(ChildSchematicsFactory);
            ChildSchematicsIgnoreScope = new Lazy<IReadOnlyList<SchematicEntryInfo>>(ChildSchematicsIgnoreScopeFactory);

            // The signal manager gets its own new id and this document as its owner, and it is
            // kept for the adapter's lifetime.
            signalManagerAdapter = new SignalManagerAdapter(Layer3Id.Create(), this);
            componentAdapters = new Lazy<IReadOnlyList<ComponentAdapter>>(CollectComponentAdapters);
        }

        /// <summary>
        /// Builds a second adapter over the same sheet that shares the state of the given one. The
        /// lists are the same objects, so parts or sheet symbols added through either adapter show
        /// up in both. The lazies are the same instances as they were at copy time, but DM_Compile
        /// on one adapter replaces only that adapter's own field while it clears the part list both
        /// adapters share.
        /// </summary>
        protected DocumentAdapter(Layer3Id id, DocumentAdapter document)
            : base(id, document)
        {
            Schematic = document.Schematic;
            ParentSchematics = document.ParentSchematics;
            ChildSchematics = document.ChildSchematics;
            ChildSchematicsIgnoreScope = document.ChildSchematicsIgnoreScope;
            ParentSheetSymbols = document.ParentSheetSymbols;
            partAdapters = document.partAdapters;
            signalManagerAdapter = document.signalManagerAdapter;
            componentAdapters = document.componentAdapters;
            partAnnotateAdapters = document.partAnnotateAdapters;
        }

        protected override IReadOnlyList<ParameterAdapter> CollectParameterAdapters()
        {
            // The provider is keyed by parameter name and gathers the sheet's own parameters, with
            // any override values applied, followed by two extra named parameters.
            var parametersProvider = new ParametersProvider(TObjectId.eSheet, GetCompilationType());

            foreach (var parameter in Schematic.Parameters)
            {
                var info = new ParameterInfo(parameter);
                if (DocumentAdapterUtils.TryGetParameterOverrideValue(parameter, this, out var overriddenValue))
                {
                    info.SetValue(overriddenValue);
                }
                parametersProvider.TryAdd(parameter.Name, info);
            }

            parametersProvider.TryAdd("Application_BuildNumber",
     DocumentAdapterUtils.CreateParameterInfo("Application_BuildNumber", this));
            parametersProvider.TryAdd("ProjectName",
                DocumentAdapterUtils.CreateParameterInfo("ProjectName", this));

            // Evaluation runs before any adapter is built, so each adapter is created from the
            // info as it stands after evaluation.
            DocumentAdapterUtils.EvaluateParameters(parametersProvider, this);

            // The capacity is an upper bound, because duplicate directive parameters are skipped
            // below.
            var parameterAdapters = new List<ParameterAdapter>(parametersProvider.Map.Count);
            foreach (var parameterInfo in parametersProvider.Map.Values)
            {
                var parameterName = parameterInfo.Name;
                // For a directive parameter, an entry is dropped when an adapter already added
                // matches it by name and value. For example, two entries with the same directive
                // name and the same value yield one adapter, while the same name with different
                // values yields two. Non-directive parameters are always kept.
                var directiveParametersContains = ParameterUtils.IsDirectiveParameterName(parameterName)
                    && parameterAdapters.Any(param => param.AreSameByNameValue(parameterName, parameterInfo.Value));

                if (!directiveParametersContains)
                {
                    parameterAdapters.Add(new ParameterAdapter(Layer3Id.Create(), parameterInfo, this));
                }
            }
            // The final order comes from ParameterAdapter.Compare, not from the sheet's order or
            // the provider's order.
            parameterAdapters.Sort(ParameterAdapter.Compare);
            return parameterAdapters;
        }

        protected override IReadOnlyList<TextFrameAdapter> CollectTextFrameAdapters()
        {
            var textFrameAdapters = new List<TextFrameAdapter>();
            // A source object that is not a sheet yields an empty list.
            if (GetSourceObject() is ISchDataSheet schDataSheet)
            {
                // Walks the sheet's objects by index through Count and GetAt and keeps only those
                // whose object id is a text frame.
                var textFramesData = CompilationDataUtils.GetObjects<ISchDataTextFrame>(schDataSheet.Count(), schDataSheet.GetAt,
                    textFrameData => (eObjectId)textFrameData.GetObjectID() == eObjectId.eTextFrame);
                foreach (var textFrameData in textFramesData)
                {
                    // The frame's area is the box spanned by its location and its opposite corner.
                    // A frame whose area is masked for compilation is left out.
                    var textFrameBox = new Box2(textFrameData.GetLocation().ToPoint(), textFrameData.GetCorner().ToPoint());
                    if (Schematic.GetCompileMasksCollector().IsMasked(textFrameBox))
                    {
                        continue;
                    }

                    textFrameAdapters.Add(new TextFrameAdapter(Layer3Id.Create(),
                        textFrameData.GetText(), textFrameData.TextReferenceItems(), this));
                }
            }

            return textFrameAdapters;
        }

        protected override IReadOnlyList<NoteAdapter> CollectNoteAdapters()
        {
            var noteAdapters = new List<NoteAdapter>();
            if (GetSourceObject() is ISchDataSheet schDataSheet)
            {
                // Follows the same pattern as the text frames: only sheet objects with the note id
                // are kept, and notes whose location-to-corner box is masked are skipped.
                var notesData = CompilationDataUtils.GetObjects<ISchDataNote>(schDataSheet.Count(), schDataSheet.GetAt,
                    noteData => (eObjectId)noteData.GetObjectID() == eObjectId.eNote);
                foreach (var noteData in notesData)
                {
                    var noteBox = new Box2(noteData.GetLocation().ToPoint(), noteData.GetCorner().ToPoint());
                    if (Schematic.GetCompileMasksCollector().IsMasked(noteBox))
                    {
                        continue;
                    }
                    noteAdapters.Add(new NoteAdapter(Layer3Id.Create(), noteData.GetText(), noteData.TextReferenceItems(), this));
                }
            }

            return noteAdapters;
        }

        private IReadOnlyList<SchematicEntryInfo> ChildSchematicsFactory()
        {
            // The false flag keeps scope in force, and ChildSchematicsIgnoreScopeFactory below
            // passes true for the same sheet id.
            return Project.ProjectStructure.GetSchematicChildSchematicsInfos(Schematic.Id, false);
        }

        private IReadOnlyList<SchematicEntryInfo> ChildSchematicsIgnoreScopeFactory()
        {
            return Project.ProjectStructure.GetSchematicChildSchematicsInfos(Schematic.Id, true);
        }

        internal abstract IReadOnlyList<ComponentAdapter> CollectComponentAdapters();

        /// <summary>
        /// Subclasses pick the comparison and apply it through the protected overload below, which
        /// sorts the shared list in place.
        /// </summary>
        internal abstract void SortPartAdapters();

        internal void AddPartAdapter(PartAdapter partAdapter)
        {
            partAdapters.Add(partAdapter);
        }

        protected void SortPartAdapters(Comparison<PartAdapter> partsComparer)
        {
            partAdapters.Sort(partsComparer);
        }

        public void AddParentSheetSymbol(SheetSymbolAdapter sheetSymbol)
        {
            ParentSheetSymbols.Add(sheetSymbol);
        }

        private void InitPartsIfNeeded()
        {
            // Reading Value runs CollectComponentAdapters once, and the result is read here only
            // to make that run happen. Once the lazy exists, this does nothing even if
            // partAdapters has since been cleared.
            if (!componentAdapters.IsValueCreated)
            {
                var components = componentAdapters.Value;
            }
        }

        /// <summary>
        /// Smart-loads the original document, waits for loading to finish, then asks the resolved
        /// dynamic compilator to finalize the scrap compile for this path. The document wrapper is
        /// disposed before the wait. The method returns true whenever it completes without
        /// throwing.
        /// </summary>
        private bool ScrapCompile()
        {
            var path = DM_FullPath();
            using (var documentWrapper = new ComWrapperExt<IDocument>(GetOriginalDocument(path), DM_Project()))
            {
                documentWrapper.Value?.DM_SmartLoad();
            }
            WaitForDocumentLoading();
            var schDynamicCompilator = IoCProvider.Resolve<ISchDynamicCompilatorExt>();
            schDynamicCompilator.FinalizeScrapCompile(path);
            return true;
        }

        protected IDocument GetOriginalDocument(string documentPath)
        {
            // Returns null when there is no workspace project.
            return DM_Project()?.DM_GetOriginalDocumentFromPath(documentPath);
        }

        private void WaitForDocumentLoading()
        {
            // Blocks for up to one minute for this document's path.
            Project.ProjectData.Synchronization.WaitForDocumentLoading(DM_FullPath(), TimeSpan.FromMinutes(1));
        }

        /// <summary>
        /// Ties left by the base comparison are broken by the file name, compared alphanumerically
        /// through the shared comparator.
        /// </summary>
        public static new int Compare(DocumentAdapter document1, DocumentAdapter document2)
        {
            var compare = BaseAdapter.Compare(document1, document2);
            if (compare != 0)
            {
                return compare;
            }
            return AlphaNumericComparatorFast.Instance.Compare(document1.DM_FileName(), document2.DM_FileName());
        }

        public override string DM_SchHandle()
        {
            return Schematic.SchHandle;
        }

        public override TWorkspaceObjectId DM_ObjectKind()
        {
            return TWorkspaceObjectId.eWorkspaceDocument;
        }

        public override ISchDataObject GetSourceObject()
        {
            return Schematic.SchData;
        }

        public override string DM_FullPath()
        {
            return Schematic.GetFilePath();
        }

        public override string DM_FileName()
        {
            return Schematic.GetFileName();
        }

        public override bool DM_DocumentIsLoaded()
        {
            var schServer = GlobalVars.SchServer;
            // The wrapper is disposed when the method returns. When there is no sch server, the
            // lookup yields null and the document counts as not loaded.
            using var document = new ComWrapperExt<ISch_Document>(schServer?.GetSchDocumentByPath(DM_FullPath()), schServer, true);
            return document.Value != null;
        }

        /// <summary>
        /// Returns true at once if the document is already loaded, and false if no workspace is
        /// registered. Otherwise it opens the document's path through the workspace and reports the
        /// loaded state checked again afterwards.
        /// </summary>
        public override bool DM_LoadDocument()
        {
            if (DM_DocumentIsLoaded())
            {
                return true;
            }

            var workspace = IoCProvider.ResolveOptional<IWorkspace>();
            if (workspace == null)
            {
                return false;
            }

            // The wrapper returned by the open call is disposed at the end of the method, after
            // the second check.
            using var project = new ComWrapperExt<IProject>(workspace.DM_OpenProject(DM_FullPath(), false), workspace);
            return DM_DocumentIsLoaded();
        }

        public override ISheetSymbol DM_ParentSheetSymbols(int argIndex)
        {
            // The list indexer throws ArgumentOutOfRangeException when the index is outside 0 to
            // DM_ParentSheetSymbolCount() - 1.
            return ParentSheetSymbols[argIndex];
        }

        public override IComponent DM_Components(int argIndex)
        {
            // Accessing Value here runs component collection on first use.
            return componentAdapters.Value[argIndex];
        }

        public override IPart DM_Parts(int argIndex)
        {
            InitPartsIfNeeded();
            return partAdapters[argIndex];
        }

        /// <summary>
        /// The annotate view excludes inferred parts. It is filtered once from the fully built part
        /// list and then reused until DM_Compile resets it.
        /// </summary>
        public override IPart DM_PartsAnnotate(int argIndex)
        {
            if (partAnnotateAdapters == null)
            {
                InitPartsIfNeeded();
                partAnnotateAdapters = partAdapters.Where(p => !p.DM_IsInferredObject()).ToList();
            }
            return partAnnotateAdapters[argIndex];
        }

        /// <summary>
        /// Rules, classes, clusters and rooms are not modelled for a schematic document. Each
        /// matching count below returns 0, so callers that respect the counts never index into
        /// these.
        /// </summary>
        public override IRule DM_Rules(int argIndex)
        {
            return null;
        }

        public override IChannelClass DM_ChannelClasses(int argIndex)
        {
            return null;
        }

        public override IComponentClass DM_ComponentClasses(int argIndex)
        {
            return null;
        }

        public override INetClass DM_NetClasses(int argIndex)
        {
            return null;
        }

        public override IObjectClassCluster DM_ClassClusters(int argIndex)
        {
            return null;
        }

        public override IRoom DM_Rooms(int argIndex)
        {
            return null;
        }

        /// <summary>
        /// Counting the parents or children triggers the matching lazy factory on first call.
        /// </summary>
        public override int DM_ChildDocumentCount()
        {
            return ChildSchematics.Value.Count;
        }

        public override int DM_ChildDocumentCountIgnoreScope()
        {
            return ChildSchematicsIgnoreScope.Value.Count;
        }

        public override int DM_ParentDocumentCount()
        {
            return ParentSchematics.Value.Count;
        }

        public override int DM_ParentSheetSymbolCount()
        {
            return ParentSheetSymbols.Count;
        }

        public override int DM_ComponentCount()
        {
            return componentAdapters.Value.Count;
        }

        public override int DM_PartCount()
        {
            InitPartsIfNeeded();
            return partAdapters.Count;
        }

        /// <summary>
        /// Uses the same lazy build as DM_PartsAnnotate, so the count always matches the list it
        /// indexes.
        /// </summary>
        public override int DM_PartAnnotateCount()
        {
            if (partAnnotateAdapters == null)
            {
                InitPartsIfNeeded();
                partAnnotateAdapters = partAdapters.Where(p => !p.DM_IsInferredObject()).ToList();
            }
            return partAnnotateAdapters.Count;
        }

        public override int DM_RuleCount()
        {
            return 0;
        }

        public override int DM_ChannelClassCount()
        {
            return 0;
        }

        public override int DM_ComponentClassCount()
        {
            return 0;
        }

        public override int DM_NetClassCount()
        {
            return 0;
        }

        public override int DM_ClassClusterCount()
        {
            return 0;
        }

        public override int DM_RoomCount()
        {
            return 0;
        }

        public override bool DM_Compile()
        {
            // Recompiling only discards cached results. A fresh lazy is installed and the parts
            // are cleared, so both are rebuilt on the next access. The annotate list is reset
            // too, so it is filtered again from the rebuilt parts.
            componentAdapters = new Lazy<IReadOnlyList<ComponentAdapter>>(CollectComponentAdapters);
            partAdapters.Clear();
            partAnnotateAdapters = null;
            return true;
        }

        /// <summary>
        /// The force flag is ignored, and a scrap compile is always carried out.
        /// </summary>
        public override bool DM_ScrapCompile(bool argForceCompile)
        {
            return ScrapCompile();
        }

        public override IViolation DM_CreateViolation(TErrorKind argErrorKind, string argErrorString)
        {
            // Error kinds in the connection-matrix set take their level from the matrix entry for
            // a pair of eConnectionNone codes. Every other kind is looked up directly by its error
            // kind.
            var level = Consts.cErrorKindSetUseConnectionMatrix.Contains(argErrorKind) ?
                Project.ViolationManager.GetErrorLevelByConnectionCode(TConnectionCode.eConnectionNone, TConnectionCode.eConnectionNone) :
                Project.ViolationManager.GetErrorLevelByErrorKind(argErrorKind);

            return new ViolationAdapter(Id, this, Project.ViolationManager, argErrorKind, level, argErrorString);
        }

        public override ISignalManager DM_SignalManager()
        {
            return signalManagerAdapter;
        }

        /// <summary>
        /// Both the options string and the force flag are ignored, so this does the same as
        /// DM_ScrapCompile.
        /// </summary>
        public override bool DM_ScrapCompileWithOptions(bool argForceCompile, string argOptions)
        {
            return ScrapCompile();
        }

        public override string DM_GetItemRevisionGUID()
        {
            // Returns null, and the setter below does nothing, when the source object is not a
            // sheet.
            if (GetSourceObject() is ISchDataSheet schDataSheet)
            {
                return schDataSheet.GetItemRevisionGUID().GetValueToReturn();
            }
            return null;
        }

        public override void DM_SetItemRevisionGUID(string argS)
        {
            if (GetSourceObject() is ISchDataSheet schDataSheet)
            {
                schDataSheet.SetItemRevisionGUID(argS);
            }
        }

        public override bool DM_NeedsScrapCompile()
        {
            // True while the project synchronization still reports this path as loading.
            return Project.ProjectData.Synchronization.IsDocumentLoading(DM_FullPath());
        }

        public override bool DM_SpatialAnalysis(bool argForce, bool argAllowAbort, bool argAbortOnMouseMove)
        {
            // The force and abort arguments are not passed on. The analysis runs for this path and
            // the method reports true.
            var schDynamicCompilator = IoCProvider.Resolve<ISchDynamicCompilatorExt>();
            schDynamicCompilator.PerformSpatialAnalysis(DM_FullPath());
            return true;
        }

        public override string DM_DocumentID()
        {
            return Schematic.GetUniqueId();
        }

        public override bool DM_IsDocumentFileLessEditing()
        {
            // False when there is no compilator instance or its helper is not an IDMObjectHelper.
            return SchCompilator.Instance?.GetIDMObjectHelper() is IDMObjectHelper dMObjectHelper && dMObjectHelper.Document_IsFileLessEditing(this);
        }

        public override void DM_DocumentLoaded()
        {
            // Returns early when the project has no data model or the data model is already
            // loading this path, so a load is never started twice.
            using var udmWrapper = new ComWrapperExt<IUnifiedDataModel>(Project.GetDataModel(), Project);
            if (udmWrapper.Value == null)
            {
                return;
            }

            if (udmWrapper.Value.InDocumentLoading(DM_FullPath()))
            {
                return;
            }

            // An empty document id counts as not loaded. Otherwise the data model's sch document
            // for that id must report this exact path, compared ignoring case. A missing document,
            // a path that does not match, or an OLE variant type error all lead to loading the
            // document by path.
            var isLoaded = !string.IsNullOrEmpty(DM_DocumentID());
            if (isLoaded)
            {
                try
                {
                    if (udmWrapper.Value.SupportsDocument(DM_DocumentID(), typeof(ISch_Document).GUID, out var schDocument))
                    {
                        using var sch = new ComWrapperExt<ISch_Document>(schDocument as ISch_Document, udmWrapper, true);
                        isLoaded = sch.Value.GetState_DocumentName().Equals(DM_FullPath(), StringComparison.OrdinalIgnoreCase);
                    }
                    else
                    {
                        isLoaded = false;
                    }
                }
                catch (InvalidOleVariantTypeException ex)
                {
                    // The exception is logged as a warning and not rethrown, and the document is
                    // then treated as not loaded.
                    Logger.Warn(ex, "DocumentAdaptter.DM_DocumentLoaded");
                    isLoaded = false;
                }
            }

            if (!isLoaded)
            {
                udmWrapper.Value.LoadDocumentByPath(DM_FullPath());
            }
        }

        /// <summary>
        /// Differential pair classes follow the same empty pattern as rules and rooms: a null item
        /// and a count of 0.
        /// </summary>
        public override IDifferentialPairClass DM_DifferentialPairClasses(int argIndex)
        {
            return null;
        }

        public override int DM_DifferentialPairClassCount()
        {
            return 0;
        }

        /// <summary>
        /// Taken directly from the schematic data, with no check of the sheet object.
        /// </summary>
        public override bool DM_IsDeviceSheet()
        {
            return Schematic.IsDeviceSheet;
        }

        /// <summary>
        /// This adapter provides no reuse blocks and returns null instead.
        /// </summary>
        public override IReuseBlocks DM_ReuseBlocks()
        {
            return null;
        }
    }
}
