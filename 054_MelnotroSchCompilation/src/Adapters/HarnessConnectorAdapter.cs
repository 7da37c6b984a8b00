/*
 * Exposes a harness connector as a workspace sheet symbol whose entries are harness-entry net
 * items. Entries are added one at a time with AddHarnessEntry and then put in order by
 * SortHarnessEntries; DM_SheetEntries and DM_SheetEntryCount read that list. The designators come
 * from the connector's harness type. The owner document is not stored: each request calls the
 * provider delegate with the connector's schematic id and the hierarchy path. Compare gives a
 * total ordering: base fields, designator, owner document name, location, and last the physical
 * room name. Child-sheet, library and GUID queries return empty values, and DM_Replicate throws.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using RT_Workspace;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class HarnessConnectorAdapter : BaseAdapter, ISheetSymbol
    {
        public HarnessConnector HarnessConnector { get; }

        #region Member Variables

        /// <summary>
        /// Kept in insertion order until SortHarnessEntries runs; DM_SheetEntries indexes into it
        /// directly.
        /// </summary>
        private readonly List<NetItemHarnessEntryAdapter> harnessEntries = new List<NetItemHarnessEntryAdapter>();
        /// <summary>
        /// Passed with the connector's schematic id to ownerDocumentProvider, so the same connector
        /// placed under different hierarchy paths can resolve to different documents.
        /// </summary>
        private readonly HierarchyPath hierarchyPath;
        private readonly Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider;

        #endregion

        #region Constructors & Dispose

        public HarnessConnectorAdapter(Layer3Id id, HarnessConnector harnessConnector, HierarchyPath hierarchyPath,
            Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider) : base(id)
        {
            HarnessConnector = harnessConnector;
            this.hierarchyPath = hierarchyPath;
            this.ownerDocumentProvider = ownerDocumentProvider;
        }

        #endregion

        /// <summary>
        /// This is the grouping key IDMObjectsList sorts by, while DM_ObjectKind reports the object
        /// to the workspace as a sheet symbol.
        /// </summary>
        internal override IDMObjectType ObjectType()
        {
            return IDMObjectType.eHarnessConnector;
        }

        internal void AddHarnessEntry(NetItemHarnessEntryAdapter harnessEntry)
        {
            harnessEntries.Add(harnessEntry);
        }

        /// <summary>
        /// Call after every entry has been added; entries added later stay unsorted until this runs
        /// again.
        /// </summary>
        internal void SortHarnessEntries()
        {
            harnessEntries.Sort(NetItemAdapter.Compare);
        }

        public static int Compare(HarnessConnectorAdapter harnessConnector1, HarnessConnectorAdapter harnessConnector2)
        {
            // The base comparison runs first; each later key only breaks a tie left by the one
            // before it.
            int result = Compare(harnessConnector1, (BaseAdapter) harnessConnector2);
            if (result != 0)
            {
                return result;
            }

            // The physical designator equals the logical one, so this orders connectors by harness
            // type, comparing embedded numbers by value.
            result = AlphaNumericComparatorFast.Instance.Compare(harnessConnector1.DM_PhysicalDesignator(),
                harnessConnector2.DM_PhysicalDesignator());
            if (result != 0)
            {
                return result;
            }

            result = AlphaNumericComparatorFast.Instance.Compare(harnessConnector1.DM_OwnerDocumentName(),
                harnessConnector2.DM_OwnerDocumentName());
            if (result != 0)
            {
                return result;
            }

            // Same-type connectors in the same document are told apart by their location on the
            // sheet.
            result = harnessConnector1.HarnessConnector.Location.CompareTo(harnessConnector2.HarnessConnector.Location);
            if (result != 0)
            {
                return result;
            }

            // The last tie-breaker calls the owner-document provider for both connectors, so it
            // costs two document lookups.
            return AlphaNumericComparatorFast.Instance.Compare(harnessConnector1.DM_OwnerDocument().DM_PhysicalRoomName(),
                harnessConnector2.DM_OwnerDocument().DM_PhysicalRoomName());
        }

        #region RT_Workspace.ISchSheetSymbol

        public override int DM_LocationX()
        {
            return HarnessConnector.Location.X;
        }

        public override int DM_LocationY()
        {
            return HarnessConnector.Location.Y;
        }

        public override string DM_LongDescriptorString()
        {
            // The long descriptor combines the object kind string with the harness-type
            // designator.
            return ObjectsDescriptorsUtils.GetSheetSymbolDescriptor(DM_ObjectKindString(), DM_PhysicalDesignator());
        }

        public override string DM_ShortDescriptorString()
        {
            return DM_LogicalDesignator();
        }

        public override string DM_PrimaryCrossProbeString()
        {
            return DM_LogicalDesignator();
        }

        public override IDocument DM_OwnerDocument()
        {
            // The provider runs on every call with no caching, so the result follows whatever the
            // delegate returns at that moment.
            return ownerDocumentProvider.Invoke(HarnessConnector.GetSchematicId(), hierarchyPath);
        }

        public override TWorkspaceObjectId DM_ObjectKind()
        {
            return TWorkspaceObjectId.eSheetSymbol;
        }

        public INetItem DM_SheetEntries(int argIndex)
        {
            // Uses the List indexer, so an index outside 0 to DM_SheetEntryCount() - 1 throws
            // ArgumentOutOfRangeException.
            return harnessEntries[argIndex];
        }

        public int DM_SheetEntryCount()
        {
            return harnessEntries.Count;
        }

        public IDocument DM_ChildSheet(int argIndex)
        {
            return null;
        }

        public int DM_ChildSheetCount()
        {
            return 0;
        }

        /// <summary>
        /// Returns a fixed string, since a harness connector has no child sheet file.
        /// </summary>
        public string DM_SheetSymbolFileName()
        {
            return "{}";
        }

        public string DM_LogicalDesignator()
        {
            // The connector's harness type, passed through UDMUtils.GetValueToReturn, is the
            // single source for the logical, physical, short and cross-probe designators.
            return UDMUtils.GetValueToReturn(HarnessConnector.GetHarnessType());
        }

        public string DM_CalculatedDesignator()
        {
            return null;
        }

        public string DM_PhysicalDesignator()
        {
            return DM_LogicalDesignator();
        }

        public string DM_UniqueId()
        {
            return null;
        }

        public string DM_DesignItemID()
        {
            return null;
        }

        public string DM_SourceLibraryName()
        {
            return null;
        }

        public string DM_VaultGUID()
        {
            return null;
        }

        public string DM_ItemGUID()
        {
            return null;
        }

        public string DM_RevisionGUID()
        {
            return null;
        }

        public int DM_SymbolType()
        {
            return 0;
        }

        /// <summary>
        /// Replication is refused with an InvalidOperationException built from the method name and
        /// this adapter.
        /// </summary>
        public ISheetSymbol DM_Replicate(IDMObject argDocument)
        {
            throw ExceptionUtils.CreateInvalidOperationException(nameof(DM_Replicate), this);
        }

        public string DM_RawSheetSymbolFileName()
        {
            return null;
        }

        #endregion
    }
}
