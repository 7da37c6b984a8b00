/*
 * Flags sheet symbols that no schematic entry in the project structure claims as belonging to that
 * symbol. Visit(CompiledData) must run first to cache the entries, including ignored ones; each
 * sheet symbol visit then scans all entries linearly for one whose IsChildOfGivenSheetSymbol
 * accepts the symbol's id.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Documents;
using Melnotro.Sch.Layer2Base.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Documents;

public class MissingChildDocumentCheck : SchematicViolationCheck
{
    private IReadOnlyDictionary<Layer2Id, SchematicEntry> schematicEntriesWithIgnores;

    public MissingChildDocumentCheck()
        : base(TErrorKind.MissingChildSheet)
    {
    }

    public override void Visit(CompiledData compiledData)
    {
        schematicEntriesWithIgnores = compiledData.ProjectStructure.GetSchematicEntriesWithIgnores();
    }

    public override void Visit(SheetSymbol sheetSymbol)
    {
        bool hasChildSchematic = schematicEntriesWithIgnores.Values.FirstOrDefault(schEntry => schEntry.IsChildOfGivenSheetSymbol(sheetSymbol.Id)) != null;

        if (!hasChildSchematic)
        {
            // The symbol's own no-ERC information is passed, unlike the empty value used by
            // project-wide document checks.
            AddViolation(new MissingChildDocument(sheetSymbol), sheetSymbol.GetNoErcsCollectiveInfo());
        }
    }
}
