/*
 * Reports ports on child schematics that no sheet entry on any parent sheet symbol matches.
 * Visit(CompiledData) caches the project structure and schematics collection that each port visit
 * uses. A port counts as inter-schematic only when its schematic has at least one parent, so ports
 * on top-level schematics are never reported.
 */
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Documents;
using Melnotro.Sch.Compilation.ModelUtils;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Documents;

public class PortNotLinkedToSheetSymbolCheck : SchematicViolationCheck
{
    private ProjectStructure structure;

    private ISchematicsCollection schematics;

    public PortNotLinkedToSheetSymbolCheck()
        : base(TErrorKind.PortNotLinkedToSheetSymbol)
    {
    }

    public override void Visit(CompiledData compiledData)
    {
        structure = compiledData.ProjectStructure;
        schematics = compiledData.Project.Schematics;
    }

    public override void Visit(Port port)
    {
        var portSchematicId = port.GetSchematicId();

        bool isInterSchematicPort = structure.GetSchematicParentSchematicsInfos(portSchematicId).Count > 0;

        // Short-circuit evaluation means the matching-entries lookup only runs for inter-schematic
        // ports.
        if (isInterSchematicPort && !port.HasPortAnyMatchingSheetEntries(structure, schematics))
        {
            AddViolation(new PortNotLinkedToSheetSymbol(port), port.GetNoErcsCollectiveInfo());
        }
    }
}
