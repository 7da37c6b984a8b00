/*
 * Reports schematics within a project that share a name, comparing names case-insensitively. The
 * first schematic seen with a name stays the reference, and each later one with the same name
 * yields a violation pairing it with that first one. For example, three schematics named alike
 * give two violations, both against the first.
 */
using System.Collections.Generic;

using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Documents;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Documents;

public class SheetNamesClashCheck : SchematicViolationCheck
{
    public SheetNamesClashCheck()
        : base(TErrorKind.SheetNamesClash)
    {
    }

    public override void Visit(ProjectData project)
    {
        var sheetNameToSchematicData = new Dictionary<string, SchematicData>(System.StringComparer.OrdinalIgnoreCase);

        foreach (var schematicData in project.Schematics.Values)
        {
            string sheetName = schematicData.GetName();
            if (sheetNameToSchematicData.TryGetValue(sheetName, out var previousSchematicData))
            {
                AddViolation(new SheetNamesClash(TErrorKind.SheetNamesClash, previousSchematicData, schematicData), NoErcsCollectiveInfo.Empty);
            }
            else
            {
                sheetNameToSchematicData.Add(sheetName, schematicData);
            }
        }
    }
}
