/*
 * Wraps a schematic blanket as an IBlanket data-model object and collects the sheet symbols, lines
 * and net items that callers add to it. Those adapters sit in three private lists, and the count
 * and indexed accessors read them in their current order. Sheet symbols and lines therefore need
 * SortSheetSymbols and SortLines after the adds if callers want them ordered; net items keep
 * insertion order. The owner document is not stored: it is looked up through the supplied provider
 * from the blanket's schematic id and this adapter's hierarchy path.
 */
using System;
using System.Collections.Generic;

using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

using RT_SchDataModel;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class BlanketAdapter : BaseAdapter, IBlanket
    {
        private readonly Blanket blanket;
        private readonly HierarchyPath hierarchyPath;
        private readonly Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider;

        private readonly List<SheetSymbolAdapter> sheetSymbols = new List<SheetSymbolAdapter>();
        private readonly List<LineAdapter> lines = new List<LineAdapter>();
        private readonly List<NetItemAdapter> netItems = new List<NetItemAdapter>();

        public BlanketAdapter(Layer3Id id, Blanket blanket, HierarchyPath hierarchyPath, Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider)
            : base(id)
        {
            this.blanket = blanket;
            this.hierarchyPath = hierarchyPath;
            this.ownerDocumentProvider = ownerDocumentProvider;
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eBlanket;

        /// <summary>
        /// Orders blankets by the base comparison first, then by owner document name with
        /// alphanumeric ordering, then by position on the sheet, then by physical room name; each
        /// step is consulted only when all earlier ones tie.
        /// </summary>
        public static int Compare(BlanketAdapter blanketAdapter1, BlanketAdapter blanketAdapter2)
        {
            int compareResult = BaseAdapter.Compare(blanketAdapter1, blanketAdapter2);
            if (compareResult != 0)
            {
                return compareResult;
            }

            compareResult = AlphaNumericComparatorFast.Instance.Compare(blanketAdapter1.DM_OwnerDocumentName(), blanketAdapter2.DM_OwnerDocumentName());
            if (compareResult != 0)
            {
                return compareResult;
            }

            // Sorting in the schematic order.
            compareResult = blanketAdapter1.blanket.Location.CompareTo(blanketAdapter2.blanket.Location);
            if (compareResult != 0)
            {
                return compareResult;
            }

            // Last tie-break, for blankets at the same location in documents with the same name;
            // it calls the owner document provider twice per comparison.
            return AlphaNumericComparatorFast.Instance.Compare(blanketAdapter1.DM_OwnerDocument().DM_PhysicalRoomName(), blanketAdapter2.DM_OwnerDocument().DM_PhysicalRoomName());
        }

        public void AddSheetSymbol(SheetSymbolAdapter sheetSymbol)
        {
            sheetSymbols.Add(sheetSymbol);
        }

        /// <summary>
        /// Sorts in place, so call it after every AddSheetSymbol; symbols added later are appended
        /// unsorted.
        /// </summary>
        public void SortSheetSymbols()
        {
            sheetSymbols.Sort(SheetSymbolAdapter.Compare);
        }

        public void AddLines(IEnumerable<LineAdapter> lines)
        {
            this.lines.AddRange(lines);
        }

        /// <summary>
        /// Same rule as SortSheetSymbols: lines added after this call are not ordered.
        /// </summary>
        public void SortLines()
        {
            lines.Sort(LineAdapter.Compare);
        }

        public void AddNetItems(IEnumerable<NetItemAdapter> netItems)
        {
            this.netItems.AddRange(netItems);
        }

        public override string DM_LongDescriptorString() => DM_ObjectKindString();

        /// <summary>
        /// Calls the provider on every access, so the result is whatever the provider returns for
        /// this schematic id and hierarchy path at that moment.
        /// </summary>
        public override IDocument DM_OwnerDocument() => ownerDocumentProvider.Invoke(blanket.GetSchematicId(), hierarchyPath);

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.eLogicalBlanket;

        public override ISchDataObject GetSourceObject() => blanket.SchData;

        public int DM_SheetSymbolCount() => sheetSymbols.Count;

        public int DM_LineCount() => lines.Count;

        public int DM_NetItemCount() => netItems.Count;

        /// <summary>
        /// Indexes follow the list's current order; an index outside 0..DM_SheetSymbolCount()-1
        /// makes the List indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public ISheetSymbol DM_SheetSymbols(int argIndex) => sheetSymbols[argIndex];

        public ILine DM_Lines(int argIndex) => lines[argIndex];

        /// <summary>
        /// Net items are never sorted here, so the index follows the order of the AddNetItems
        /// calls.
        /// </summary>
        public INetItem DM_NetItems(int argIndex) => netItems[argIndex];
    }
}
