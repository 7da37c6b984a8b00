/*
 * Violation for a sheet symbol holding several entries that duplicate one another. The entries are
 * kept sorted by location. The first entry supplies the descriptor, and every entry's location
 * appears in the message and in the affected objects.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Design;
using RT_Workspace;
using System.Collections.Concurrent;
using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Validation.Violations.Components
{
    public class DuplicateSheetEntriesInSheetSymbol : SheetSymbolViolationBase
	{
		private readonly List<SheetEntry> sheetEntries;
		public DuplicateSheetEntriesInSheetSymbol(TErrorKind errorKind, SheetSymbol sheetSymbol, IEnumerable<SheetEntry> sheetEntries) : base(errorKind, sheetSymbol)
		{
			// Sorting fixes which entry is described and the order of the listed locations;
			// Location must be comparable for OrderBy.
			this.sheetEntries = sheetEntries.OrderBy(entry => entry.Location).ToList();
		}

		public override string Description()
		{
			// At least one entry is required, because an empty sequence makes this index throw.
			var objectDescriptor = ObjectsDescriptorsUtils.GetSheetEntryDescriptor(this.sheetEntries[0]);
			var displaySystem = this.SheetSymbol.GetSchematicDisplaySystem();
			// All locations use the symbol's display system and are joined with AndSeparator in
			// the sorted order.
			var locations = GetMultipleValuesString(this.sheetEntries.Select(entry => GetLocationInCorrectForm(entry.Location, displaySystem)), AndSeparator);

			return $"Sheet Symbol with duplicate entries {objectDescriptor} at {locations}";
		}

		public override IEnumerable<ICoreObject> AffectedObjects
		{
			get
			{
				// Only the entries are affected objects, not the sheet symbol itself.
				return sheetEntries;
			}
		}
	}
}
