/*
 * Presents a single schematic document as a whole project, for code that works through
 * IProjectAdapter. SetContext supplies that one logical document, and the document lookups return
 * it or null. Every physical-document, part, net, bus, harness, sheet-symbol, blanket and
 * component query returns a shared empty collection, null, zero or false. Project-level properties
 * are read from the CompiledData passed to the constructor. Violations go to a private
 * EmptyViolationManager. SetContext must be called before any method that reads the context
 * document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Compilation.ViolationManager;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.Interfaces.Verification;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using NLog;
using RT_Workspace;
using Rt_UnifiedDataModel;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class FreeProjectAdapter : IProjectAdapter
    {
        #region Const Data

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// These empty collections are static, so every adapter instance and every call hands out
        /// the same objects instead of allocating new ones; the read-only interface types keep
        /// callers from adding to them through the returned reference.
        /// </summary>
        private static readonly IReadOnlyList<DocumentPhysicalAdapter> EmptyPhysicalDocumentsList = new List<DocumentPhysicalAdapter>();
        private static readonly IReadOnlyList<PartAdapter> EmptyPartsList = new List<PartAdapter>();
        private static readonly IReadOnlyList<NetAdapter> EmptyNetsList = new List<NetAdapter>();
        private static readonly IReadOnlyList<BusAdapter> EmptyBusesList = new List<BusAdapter>();
        private static readonly IReadOnlyList<HarnessNetAdapter> EmptyHarnessesList = new List<HarnessNetAdapter>();
        private static readonly IReadOnlyDictionary<Layer3Id, NetAdapter> EmptyNetsDictionary = new Dictionary<Layer3Id, NetAdapter>();
        private static readonly IReadOnlyList<SheetSymbolAdapter> EmptySheetSymbolsList = new List<SheetSymbolAdapter>();
        private static readonly IReadOnlyList<HarnessConnectorAdapter> EmptyHarnessConnectorsList = new List<HarnessConnectorAdapter>();
        private static readonly IReadOnlyList<BlanketAdapter> EmptyBlanketsList = new List<BlanketAdapter>();
        private static readonly IReadOnlyList<ComponentAdapter> EmptyComponentsList = new List<ComponentAdapter>();
        /// <summary>
        /// One IDMObjectsList instance, shared by all adapters, which both GetNetItemsList and
        /// GetRemovedNetItemsList return.
        /// </summary>
        private static readonly IDMObjectsList EmptyObjectsList = new IDMObjectsList();
        #endregion

        #region Properties

        /// <summary>
        /// Source for the structure, hierarchy, options, annotation and original-project properties
        /// below; the constructor guarantees it is non-null.
        /// </summary>
        public CompiledData CompiledData { get; }

        /// <summary>
        /// Read once from CompiledData.Project in the constructor, so a later change to
        /// CompiledData.Project does not show here.
        /// </summary>
        public ProjectData ProjectData { get; }
        /// <summary>
        /// These forward to CompiledData on each access, so they always reflect its current values.
        /// </summary>
        public ProjectStructure ProjectStructure => CompiledData.ProjectStructure;
        public ProjectHierarchies ProjectHierarchies => CompiledData.Hierarchies;
        public ProjectOptions ProjectOptions => CompiledData.ProjectOptions;
        public Annotations Annotations => CompiledData.Annotations;
        public ISchematicsCollection Schematics => ProjectData.Schematics;
        /// <summary>
        /// Returns the adapter's own EmptyViolationManager, not anything held by CompiledData.
        /// </summary>
        public IViolationManager ViolationManager => violationManager;
        public IOriginalProjectProvider OrigProjectProvider => CompiledData.OrigProjectProvider;

        #endregion

        #region Member Variables

        private readonly EmptyViolationManager violationManager = new EmptyViolationManager();
        /// <summary>
        /// The only document this adapter exposes. It stays null until SetContext runs, and
        /// GetDocumentByPath and GetDocumentLogicalAdapter dereference it, so those calls throw if
        /// made first.
        /// </summary>
        private DocumentLogicalAdapter contextDocument;

        #endregion

        #region Constructors & Dispose

        public FreeProjectAdapter(CompiledData compiledData)
        {
            // A null argument fails here at once, because every CompiledData-backed property would
            // otherwise throw later.
            CompiledData = compiledData ?? throw new ArgumentNullException(nameof(compiledData));
            ProjectData = CompiledData.Project;
        }

        #endregion

        #region IProjectAdapter Methods

        /// <summary>
        /// Replaces any earlier context, so calling it again switches every later document lookup
        /// to the new document.
        /// </summary>
        public void SetContext(DocumentLogicalAdapter document)
        {
            contextDocument = document;
        }

        public IUnifiedDataModel GetDataModel()
        {
            // Yields null rather than throwing when OrigProjectProvider has no original project.
            return OrigProjectProvider.OriginalProject?.DM_DataModel();
        }

        public IDocument GetDocumentByPath(string documentPath)
        {
            // Matches the path without regard to case, so "Sheet1" and "SHEET1" both return the
            // context document; any other path gives null.
            if (!string.Equals(contextDocument.DM_FullPath(), documentPath, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return contextDocument;
        }

        /// <summary>
        /// Builds a new one-element list on each call, so callers may keep it and are not affected
        /// by a later SetContext.
        /// </summary>
        public IReadOnlyList<DocumentLogicalAdapter> GetDocumentLogicalAdapters()
        {
            return new List<DocumentLogicalAdapter>
            {
                contextDocument
            };
        }

        public IReadOnlyList<DocumentPhysicalAdapter> GetDocumentPhysicalAdapters()
        {
            return EmptyPhysicalDocumentsList;
        }

        /// <summary>
        /// The context document is matched by the Id of its Schematic; any other id gives null.
        /// </summary>
        public DocumentLogicalAdapter GetDocumentLogicalAdapter(Layer2Id docLogicalAdapterId)
        {
            if (contextDocument.Schematic.Id != docLogicalAdapterId)
            {
                return null;
            }

            return contextDocument;
        }

        /// <summary>
        /// No physical documents exist in this adapter, so the three physical lookups all return
        /// null, consistent with the empty list above and a count of zero.
        /// </summary>
        public DocumentPhysicalAdapter GetDocumentPhysicalAdapter(HierarchyObjId docPhysicalAdapterHId)
        {
            return null;
        }

        public DocumentPhysicalAdapter GetDocumentPhysicalAdapter(Layer2Id docPhysicalAdapterId, HierarchyPath docPhysicalAdapterHierarchyPath)
        {
            return null;
        }

        public DocumentPhysicalAdapter GetDocumentPhysicalAdapter(string docPhysicalAdapterPath, string docPhysicalAdapterPhysicalRoomName)
        {
            return null;
        }

        public int GetPhysicalDocumentsCount()
        {
            return 0;
        }

        public IReadOnlyList<PartAdapter> GetPartAdapters()
        {
            return EmptyPartsList;
        }

        public NetAdapter GetNetAdapter(Layer3Id netAdapterId)
        {
            return null;
        }

        public IEnumerable<NetAdapter> GetNetAdapters()
        {
            return EmptyNetsList;
        }

        public IReadOnlyList<BusAdapter> GetBusAdapters()
        {
            return EmptyBusesList;
        }

        public IReadOnlyList<HarnessNetAdapter> GetHarnessNetAdapters()
        {
            return EmptyHarnessesList;
        }

        public IReadOnlyDictionary<Layer3Id, NetAdapter> GetNetsDictionary()
        {
            return EmptyNetsDictionary;
        }

        /// <summary>
        /// The schematic hierarchy id is ignored; this overload returns the same empty dictionary
        /// as the parameterless one.
        /// </summary>
        public IReadOnlyDictionary<Layer3Id, NetAdapter> GetNetsDictionary(HierarchyObjId schematicHId)
        {
            return EmptyNetsDictionary;
        }

        /// <summary>
        /// Every schematic id gets the same shared empty list.
        /// </summary>
        public IDMObjectsList GetNetItemsList(HierarchyObjId schematicHId)
        {
            return EmptyObjectsList;
        }

        public IEnumerable<NetItemAdapter> GetNetItemAdapters()
        {
            return Enumerable.Empty<NetItemAdapter>();
        }

        public IDMObjectsList GetRemovedNetItemsList(HierarchyObjId schematicHId)
        {
            return EmptyObjectsList;
        }

        public IReadOnlyList<BusAdapter> GetBusesList(HierarchyObjId schematicHId)
        {
            return EmptyBusesList;
        }

        public IReadOnlyList<HarnessNetAdapter> GetHarnessNetsList(HierarchyObjId schematicHId)
        {
            return EmptyHarnessesList;
        }

        public IReadOnlyList<SheetSymbolAdapter> GetSheetSymbolsList(HierarchyObjId schematicHId)
        {
            return EmptySheetSymbolsList;
        }

        public IEnumerable<SheetSymbolAdapter> GetSheetSymbolAdapters()
        {
            return Enumerable.Empty<SheetSymbolAdapter>();
        }

        public IReadOnlyList<HarnessConnectorAdapter> GetHarnessConnectorsList(HierarchyObjId schematicHId)
        {
            return EmptyHarnessConnectorsList;
        }

        public IEnumerable<HarnessConnectorAdapter> GetHarnessConnectorAdapters()
        {
            return Enumerable.Empty<HarnessConnectorAdapter>();
        }

        public IReadOnlyList<BlanketAdapter> GetBlanketsList(HierarchyObjId schematicHId)
        {
            return EmptyBlanketsList;
        }

        public IReadOnlyList<BlanketAdapter> GetBlanketAdapters()
        {
            return EmptyBlanketsList;
        }

        public IReadOnlyList<ComponentAdapter> GetComponentAdapters()
        {
            return EmptyComponentsList;
        }

        /// <summary>
        /// A lone document never counts as one of the hierarchical scopes.
        /// </summary>
        public bool IsOneOfHierarchicalScopes()
        {
            return false;
        }

        public Func<string, uint> GetNetColorsProvider()
        {
            // Every net name maps to the same fixed colour value; the argument is ignored.
            return s => 0x20000000;
        }

        public IEnumerable<ObjectInfo> GetConnectionLinkOccurrences(Layer2Id connectionLinkId)
        {
            return Enumerable.Empty<ObjectInfo>();
        }

        #endregion
    }
}
