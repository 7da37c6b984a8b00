/*
 * Represents one sheet instance of the compiled project, keyed by its schematic id and
 * HierarchyPath. Its nets, buses, net items, sheet symbols, harness objects and blankets are
 * fetched from the project adapter with that key. The instance name, room name, channel values and
 * document number come from the project's room details for the path, with fallbacks when there are
 * none. Parent and child instances are found by moving the path one level up or down and looking
 * the result up in the project. Differential pairs are collected on only one instance of each
 * logical sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Adapters.Collectors;
using Melnotro.Sch.Compilation.Adapters.Comparators;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// One instance of a sheet in the compiled project: the sheet at one hierarchy path (for
    /// example the second channel of a repeated sheet symbol). Its nets, parts and sheet symbols
    /// are the ones the project compilation made for that path.
    /// </summary>
    public class DocumentPhysicalAdapter : DocumentAdapter
    {
        public DocumentPhysicalAdapter(Layer3Id id, IProjectAdapter project, SchematicData schematic, HierarchyPath hierarchyPath,
            DocumentLogicalAdapter documentLogicalAdapter)
            : base(id, project, schematic)
        {
            HierarchyPath = hierarchyPath;
            DocumentLogicalAdapter = documentLogicalAdapter;
        }

        protected DocumentPhysicalAdapter(Layer3Id id, DocumentPhysicalAdapter documentPhysical)
            : base(id, documentPhysical)
        {
            HierarchyPath = documentPhysical.HierarchyPath;
            DocumentLogicalAdapter = documentPhysical.DocumentLogicalAdapter;
        }

        public HierarchyPath HierarchyPath { get; }

        public DocumentLogicalAdapter DocumentLogicalAdapter { get; }

        /// <summary>
        /// Looked up again on every access. It may be null, so each getter that uses it gives its
        /// own fallback.
        /// </summary>
        private RoomDetails RoomDetails => Project.ProjectHierarchies.GetRoomDetails(Schematic.Id, HierarchyPath);

        /// <summary>Orders sheet instances by file name, then by room name, alphanumerically.</summary>
        public static int Compare(DocumentPhysicalAdapter document1, DocumentPhysicalAdapter document2)
        {
            var result = BaseAdapter.Compare(document1, document2);
            // A nonzero base result, or a null first document, is returned as is. Otherwise the
            // owner documents decide the order.
            return result != 0 || document1 == null ? result : CompareOwnerDocuments(document1, document2);
        }

        /// <summary>
        /// This pair of schematic id and path is the key every per-instance lookup in the project
        /// uses.
        /// </summary>
        public HierarchyObjId GetSchematicHId() => new HierarchyObjId(Schematic.Id, HierarchyPath);

        /// <summary>The sheet instances of the sheets whose symbols place this one.</summary>
        public IEnumerable<DocumentPhysicalAdapter> GetParentDocuments()
        {
            // A root instance has no parent, so the enumeration ends empty.
            if (HierarchyPath.IsEmpty())
            {
                yield break;
            }

            // The bottom of the path is the sheet symbol that places this instance; its sheet at the
            // path one level up is the parent instance.
            var parent = Project.GetDocumentPhysicalAdapter(HierarchyPath.GetBottomSchematicId(), HierarchyPath.MoveUp());
            // When the project has no instance at that schematic and path, nothing is yielded.
            if (parent != null)
            {
                yield return parent;
            }
        }

        public override IDocument DM_LogicalDocument() => DocumentLogicalAdapter;

        public override bool DM_IsPhysicalDocument() => true;

        public override string DM_PhysicalInstancePath() => HierarchyPath.ToString();

        /// <summary>
        /// Without room details, the name falls back to the path's bottom designator.
        /// </summary>
        public override string DM_PhysicalInstanceName() => RoomDetails?.SheetDesignator ?? HierarchyPath.GetBottomDesignator();

        public override string DM_PhysicalRoomName() => RoomDetails?.RoomName ?? string.Empty;

        /// <summary>
        /// Returns null, not an empty string, when there are no room details.
        /// </summary>
        public override string DM_ChannelPrefix() => RoomDetails?.ChannelPrefix;

        public override int DM_ChannelIndex()
        {
            // The index is parsed from the room details' text. When the details are missing or the
            // text is not an integer, the base class's index is used.
            return int.TryParse(RoomDetails?.ChannelIndex, out var index) ? index : base.DM_ChannelIndex();
        }

        public override IDocument DM_PhysicalDocumentParent() => GetParentDocuments().FirstOrDefault();

        /// <summary>
        /// A root instance is at level 0, and each sheet symbol step down the path adds one.
        /// </summary>
        public override int DM_IndentLevel() => HierarchyPath.Length;

        public override string PhysicalDocumentNumber() => RoomDetails?.DocumentNumber ?? string.Empty;

        public override string PhysicalInstanceUniqueIdPath() => HierarchyPath.GetUniqueIdsPathString();

        protected override CompilationType GetCompilationType() => CompilationType.Physical;

        protected override IReadOnlyList<SchematicEntryInfo> ParentSchematicsFactory()
        {
            return Project.ProjectStructure.GetSchematicParentSchematicsInfos(Schematic.Id, true);
        }

        protected override IReadOnlyList<NetAdapter> CollectNetAdapters()
        {
            // The instance's nets are taken from the project dictionary for this key, put into a
            // new list and sorted, so the order comes from NetAdapter.Compare and not from the
            // dictionary.
            var nets = Project.GetNetsDictionary(GetSchematicHId()).Values.ToList();
            nets.Sort(NetAdapter.Compare);
            return nets;
        }

        protected override IReadOnlyList<BusAdapter> CollectBusAdapters() => Project.GetBusesList(GetSchematicHId());

        protected override IReadOnlyList<HarnessNetAdapter> CollectHarnessNetAdapters() => Project.GetHarnessNetsList(GetSchematicHId());

        protected override IDMObjectsList CollectNetItemAdapters()
        {
            var netItems = new IDMObjectsList();
            // Sorting is done on a new IDMObjectsList filled from the project's list for this
            // instance.
            netItems.CopyFromAnotherList(Project.GetNetItemsList(GetSchematicHId()));
            netItems.Sort(IDMObjectType.eCrossSheet, NetItemAdaptersComparator.Instance);
            netItems.Sort(IDMObjectType.ePort, NetItemAdaptersComparator.Instance);
            return netItems;
        }

        protected override IReadOnlyList<SheetSymbolAdapter> CollectSheetSymbolAdapters() => Project.GetSheetSymbolsList(GetSchematicHId());

        protected override IReadOnlyList<HarnessConnectorAdapter> CollectHarnessConnectorAdapters() => Project.GetHarnessConnectorsList(GetSchematicHId());

        protected override IReadOnlyList<BlanketAdapter> CollectBlanketAdapters() => Project.GetBlanketsList(GetSchematicHId());

        protected override IReadOnlyList<DifferentialPairAdapter> CollectDifferentialPairAdapters()
        {
            // Only the first physical instance of the logical sheet collects differential pairs.
            // Every other instance returns an empty list, so a repeated sheet reports its pairs
            // once, not once per channel.
            return DocumentLogicalAdapter.GetDocumentPhysicalAdapters().FirstOrDefault() == this
                ? new DifferentialPairAdaptersCollector(this, Project.CompiledData, Project.GetNetAdapter).CollectDifferentialPairAdapters()
                : new List<DifferentialPairAdapter>();
        }

        /// <summary>The components whose parts lie on this sheet instance.</summary>
        internal override IReadOnlyList<ComponentAdapter> CollectComponentAdapters()
        {
            // A component belongs here when any of its sub-parts has this adapter, compared by
            // reference, as owner document. A multi-part component spread over several instances
            // is listed on each of them.
            return Project.GetComponentAdapters()
                .Where(component => component.SubParts.Any(part => ReferenceEquals(part.OwnerDocument, this)))
                .ToList();
        }

        internal override void SortPartAdapters()
        {
            SortPartAdapters(PartAdapter.Compare);
        }

        /// <summary>
        /// The scoped and the ignore-scope child queries both map their child schematic lists to
        /// instances through ChildDocuments.
        /// </summary>
        public override IDocument DM_ChildDocuments(int argIndex) => ChildDocuments(ChildSchematics.Value)[argIndex];

        public override IDocument DM_ChildDocumentsIgnoreScope(int argIndex) => ChildDocuments(ChildSchematicsIgnoreScope.Value)[argIndex];

        /// <summary>
        /// At most one parent is ever yielded, so only index 0 can return a document.
        /// </summary>
        public override IDocument DM_ParentDocuments(int argIndex) => GetParentDocuments().ElementAt(argIndex);

        /// <summary>
        /// A sheet instance reports no physical documents of its own.
        /// </summary>
        public override int DM_PhysicalDocumentCount() => 0;

        public override int DM_SheetSizeX() => Schematic.SheetSizeX;

        public override int DM_SheetSizey() => Schematic.SheetSizeY;

        /// <summary>The instances of the child sheets placed on this instance, found at the paths one level down.</summary>
        private IReadOnlyList<DocumentPhysicalAdapter> ChildDocuments(IReadOnlyList<SchematicEntryInfo> childSchematics)
        {
            var children = new List<DocumentPhysicalAdapter>();
            foreach (var childInfo in childSchematics)
            {
                foreach (var childPath in Project.ProjectHierarchies.GetAllHierarchy(childInfo.ChildSchematicId))
                {
                    // A child path qualifies when it is not empty and moving it up one level gives
                    // exactly this instance's path. For example, with this path at A, child
                    // instances at A/B1 and A/B2 are both added, while one at C/B1 is skipped. The
                    // Contains check drops an instance already added through another entry of the
                    // same child schematic.
                    if (!childPath.IsEmpty() && childPath.MoveUp().Equals(HierarchyPath) &&
                        Project.GetDocumentPhysicalAdapter(childInfo.ChildSchematicId, childPath) is DocumentPhysicalAdapter child &&
                        !children.Contains(child))
                    {
                        children.Add(child);
                    }
                }
            }

            return children;
        }
    }
}
