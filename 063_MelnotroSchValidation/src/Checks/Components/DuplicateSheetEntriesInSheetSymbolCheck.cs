/*
 * Flags sheet symbols in which two or more unmasked sheet entries share a designator, compared
 * without regard to case. Both sets are cleared at the start of each visit, so they only ever
 * describe the current symbol. One holds the designators seen so far and the other those already
 * reported, which keeps a designator used three times down to one violation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Components;

namespace Melnotro.Sch.Validation.Checks.Components
{
    public class DuplicateSheetEntriesInSheetSymbolCheck : SchematicViolationCheck
    {
        private readonly HashSet<string> sheetEntries = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> reported = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        
        public DuplicateSheetEntriesInSheetSymbolCheck() 
            : base(RT_Workspace.TErrorKind.eDuplicateSheetEntryInSymbol)
        {

        }

        public override void Visit(SheetSymbol sheetSymbol)
        {
            sheetEntries.Clear();
            reported.Clear();
            foreach (var sheetEntry in sheetSymbol.GetSheetEntries())
            {
                if(Schematic.IsMasked(sheetEntry)) continue;

                // The report fires on the second unmasked occurrence. The query below rereads
                // every entry, masked ones included, and the suppression info comes from that
                // second entry.
                if (!sheetEntries.Add(sheetEntry.Designator) && reported.Add(sheetEntry.Designator))
                {
                    var duplicateSheetEntries = sheetSymbol.GetSheetEntries().Where(entry => sheetEntry.Designator.Equals(entry.Designator, StringComparison.OrdinalIgnoreCase));
                    AddViolation(new DuplicateSheetEntriesInSheetSymbol(RT_Workspace.TErrorKind.eDuplicateSheetEntryInSymbol, sheetSymbol, duplicateSheetEntries), Suppression.GetNoErcsCollectiveInfo(sheetEntry));
                }
            }
        }
    }
}
