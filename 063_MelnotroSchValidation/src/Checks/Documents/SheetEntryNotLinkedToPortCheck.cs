/*
 * Reports unmasked sheet entries with no matching port, but only in hierarchical flatten modes and
 * on schematics in the main document path. Visit(CompiledData) caches the schematics, structure
 * and mode. Visit(SchematicData) sets a per-schematic flag that the following sheet symbol visits
 * read, so each schematic must be visited before its symbols. Every entry is tested on its own,
 * and each unmatched one yields a separate violation with its own no-ERC information.
 */
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Documents;
using Melnotro.Sch.Compilation.ModelUtils;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Documents;

public class SheetEntryNotLinkedToPortCheck : SchematicViolationCheck
{
    private ISchematicsCollection schematics;
    private ProjectStructure structure;
    private TFlattenMode projectHierarchyMode;

    private bool isOneOfHierarchicalScopes;
    /// <summary>
    /// Overwritten on every schematic visit; it holds the value for the schematic whose symbols are
    /// being visited now.
    /// </summary>
    private bool isSchematicInMainPath;

    public SheetEntryNotLinkedToPortCheck()
        : base(TErrorKind.SheetEntryNotLinkedToPort)
    {
    }

    public override void Visit(CompiledData compiledData)
    {
        schematics = compiledData.Project.Schematics;
        structure = compiledData.ProjectStructure;
        projectHierarchyMode = compiledData.HierarchyMode;
        isOneOfHierarchicalScopes = compiledData.HierarchyMode.IsOneOfHierarchicalScopes();
    }

    public override void Visit(SchematicData schematic)
    {
        base.Visit(schematic);

        // To prevent false checks return issue we will NOT be checking sheetEntry link if Schematic is NOT part the Main Document Path
        isSchematicInMainPath = structure.IsSchematicInMainPath(schematic.Id);
    }

    public override void Visit(SheetSymbol sheetSymbol)
    {
        // Either flag being false skips the whole symbol; neither flag depends on the symbol
        // itself.
        if (!isOneOfHierarchicalScopes || !isSchematicInMainPath)
        {
            return;
        }

        foreach (var sheetEntry in sheetSymbol.GetSheetEntries())
        {
            // Masked entries never produce a violation, whether or not they have ports.
            if (Schematic.IsMasked(sheetEntry))
            {
                continue;
            }

            if (!sheetEntry.HasSheetEntryAnyMatchingPorts(schematics, projectHierarchyMode))
            {
                AddViolation(new SheetEntryNotLinkedToPort(sheetEntry), sheetEntry.GetNoErcsCollectiveInfo());
            }
        }
    }
}
