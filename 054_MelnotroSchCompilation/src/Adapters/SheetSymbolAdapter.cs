/*
 * Adapts one channel of a placed sheet symbol to the DDM sheet-symbol interface. Geometry,
 * designator and file name are read from the SheetSymbol. The channel name, full designator and
 * child documents are fixed at construction. Sheet entries arrive later through AddSheetEntry,
 * which also points each entry back at this symbol. SortSheetEntries should run once all entries
 * are added, so that DM_SheetEntries indexes them in NetItemAdapter.Compare order. The owner
 * document is looked up through the provider on every call rather than stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using RT_SchDataModel;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// One channel of a sheet symbol at one sheet instance: for a repeated symbol such as
    /// Repeat(U, 1, 4) there is one adapter per channel (U1..U4), each with the sheet instances it
    /// places as its child documents.
    /// </summary>
    public class SheetSymbolAdapter : BaseAdapter, ISheetSymbol
    {
        private readonly HierarchyPath hierarchyPath;
        private readonly string fullDesignator;
        /// <summary>
        /// This list may hold null slots; the child-sheet queries count and index only the non-null
        /// ones.
        /// </summary>
        private readonly List<DocumentAdapter> childDocuments;
        private readonly Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider;
        private readonly List<NetItemSheetEntryAdapter> sheetEntries = new List<NetItemSheetEntryAdapter>();

        public SheetSymbolAdapter(Layer3Id id, SheetSymbol sheetSymbol, HierarchyPath hierarchyPath, string name, string fullDesignator,
            List<DocumentAdapter> childDocuments, bool isRepeat, Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider)
            : base(id)
        {
            SheetSymbol = sheetSymbol;
            this.hierarchyPath = hierarchyPath;
            Name = name;
            this.fullDesignator = fullDesignator;
            this.childDocuments = childDocuments;
            IsRepeat = isRepeat;
            this.ownerDocumentProvider = ownerDocumentProvider;
        }

        public SheetSymbol SheetSymbol { get; }

        /// <summary>The channel's designator, e.g. "U2" of Repeat(U, 1, 4).</summary>
        public string Name { get; }

        public bool IsRepeat { get; }

        /// <summary>Orders sheet symbols by designator (alphanumerically), then owner document, then location.</summary>
        public static int Compare(SheetSymbolAdapter sheetSymbol1, SheetSymbolAdapter sheetSymbol2)
        {
            // When the base comparison ties and the first symbol is null, that result stands.
            // Otherwise designators compare alphanumerically, so U2 sorts before U10. Equal
            // designators fall through to the owner documents, and then to the location.
            var result = BaseAdapter.Compare(sheetSymbol1, sheetSymbol2);
            if (result != 0 || sheetSymbol1 == null)
            {
                return result;
            }

            result = AlphaNumericComparatorFast.Instance.Compare(sheetSymbol1.DM_PhysicalDesignator(), sheetSymbol2.DM_PhysicalDesignator());
            if (result == 0)
            {
                result = CompareOwnerDocuments(sheetSymbol1, sheetSymbol2);
            }

            return result != 0 ? result : sheetSymbol1.SheetSymbol.Location.CompareTo(sheetSymbol2.SheetSymbol.Location);
        }

        internal void AddSheetEntry(NetItemSheetEntryAdapter sheetEntry)
        {
            sheetEntries.Add(sheetEntry);
            // Sets the entry's back-reference so the entry can name its parent symbol.
            sheetEntry.SetOwnerSheetSymbol(this);
        }

        internal void SortSheetEntries()
        {
            // Entries keep their insertion order until this runs.
            sheetEntries.Sort(NetItemAdapter.Compare);
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eSheetSymbol;

        public override string DM_LongDescriptorString()
        {
            return ObjectsDescriptorsUtils.GetSheetSymbolDescriptor(DM_ObjectKindString(), DM_PhysicalDesignator());
        }

        public override string DM_ShortDescriptorString() => DM_LogicalDesignator();

        public override string DM_PrimaryCrossProbeString() => DM_LogicalDesignator();

        /// <summary>
        /// Resolved from the symbol's schematic id and this instance's hierarchy path each time it
        /// is called.
        /// </summary>
        public override IDocument DM_OwnerDocument() => ownerDocumentProvider(SheetSymbol.GetSchematicId(), hierarchyPath);

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.eSheetSymbol;

        public override ISchDataObject GetSourceObject() => SheetSymbol.SchData;

        public override int DM_LocationX() => SheetSymbol.Location.X;

        public override int DM_LocationY() => SheetSymbol.Location.Y;

        public INetItem DM_SheetEntries(int argIndex) => sheetEntries[argIndex];

        public int DM_SheetEntryCount() => sheetEntries.Count;

        /// <summary>
        /// Each call filters the list again: for [A, null, B] the count is 2 and index 1 gives B.
        /// </summary>
        public IDocument DM_ChildSheet(int argIndex) => childDocuments.Where(document => document != null).ElementAt(argIndex);

        public int DM_ChildSheetCount() => childDocuments.Count(document => document != null);

        public string DM_SheetSymbolFileName() => SheetSymbol.GetSymbolSchematicFileNameRaw();

        public string DM_RawSheetSymbolFileName() => SheetSymbol.GetSymbolSchematicFileNameRaw();

        /// <summary>The designator as placed, e.g. "Repeat(U, 1, 4)".</summary>
        public string DM_LogicalDesignator() => SheetSymbol.GetDesignator();

        /// <summary>
        /// Returns the channel name from the constructor, e.g. "U2", without the path prefix that
        /// DM_PhysicalDesignator may carry.
        /// </summary>
        public string DM_CalculatedDesignator() => Name;

        /// <summary>The designator of this channel with its path, e.g. "U2" or "Top_U2".</summary>
        public string DM_PhysicalDesignator() => fullDesignator;

        public string DM_UniqueId() => SheetSymbol.GetUniqueId();

        /// <summary>
        /// The stored revision GUID passes through UDMUtils.GetValueToReturn before it is returned.
        /// </summary>
        public string DM_RevisionGUID() => UDMUtils.GetValueToReturn(SheetSymbol.GetRevisionGuid());

        public int DM_SymbolType() => (int)SheetSymbol.GetSymbolType();
    }
}
