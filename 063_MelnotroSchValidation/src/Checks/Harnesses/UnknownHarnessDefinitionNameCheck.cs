/*
 * Checks harness entries on harness connectors against the project's harness definitions, which
 * Visit(ProjectData) caches and so must run first. For each unmasked entry, the connector's own
 * definition is searched for a nested entry whose name matches the entry designator
 * case-insensitively. When one is found, the nested harness type it names must itself be a known
 * definition; otherwise a violation names the entry and the missing type. Entries without a nested
 * definition, and connectors whose own type is unknown, produce no violation here. Visit(Port) and
 * Visit(SheetSymbol) do nothing in this check.
 */
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model.Harness;
using Melnotro.Sch.Data.Project.Harness;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Harnesses;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Harnesses;

public class UnknownHarnessDefinitionNameCheck : SchematicViolationCheck
{
    private IReadOnlyDictionary<string, HarnessConnectorDef> harnessDefs;

    public UnknownHarnessDefinitionNameCheck()
        : base(TErrorKind.UnknownHarnessDefinitionName)
    {
    }

    public override void Visit(ProjectData project)
    {
        harnessDefs = project.HarnessDefinitions.HarnessDefs;
    }

    public override void Visit(HarnessConnector harnessConnector)
    {
        string harnessType = harnessConnector.GetHarnessType();

        foreach (var harnessEntry in harnessConnector.GetHarnessEntries())
        {
            if (Schematic.IsMasked(harnessEntry))
            {
                continue;
            }

            // Null means either the connector's type has no definition or no nested entry matches
            // the designator; neither case reports anything.
            string nestedHarnessTypeName = GetHarnessEntryType(harnessType, harnessEntry.Designator);
            if (nestedHarnessTypeName is null)
            {
                continue;
            }

            if (!harnessDefs.ContainsKey(nestedHarnessTypeName))
            {
                AddViolation(new UnknownHarnessDefinitionName(TErrorKind.UnknownHarnessDefinitionName, harnessEntry, nestedHarnessTypeName), harnessEntry.GetNoErcsCollectiveInfo());
            }
        }
    }

    private string GetHarnessEntryType(string harnessType, string harnessEntryName)
    {
        // An unknown connector type returns null instead of reporting, so none of that connector's
        // entries are flagged.
        if (!harnessDefs.TryGetValue(harnessType, out var harnessConnectorDef))
        {
            return null;
        }

        foreach (var entry in harnessConnectorDef.Entries)
        {
            // The first matching nested entry wins; for example, designator "sub" matches a nested
            // entry named "SUB" and returns that entry's nested type name.
            if (HarnessDefinitionsUtils.IsHarnessEntryNest(entry) && HarnessDefinitionsUtils.GetNestedHarnessEntryName(entry).Equals(harnessEntryName, System.StringComparison.OrdinalIgnoreCase))
            {
                return HarnessDefinitionsUtils.GetNestedHarnessTypeName(entry);
            }
        }

        return null;
    }

    public override void Visit(Port port)
    {
    }

    public override void Visit(SheetSymbol sheetSymbol)
    {
    }

    /// <summary>
    /// Reports an object whose non-empty harness type is not a definition key; a null or empty type
    /// is treated as unset and passes.
    /// </summary>
    private void CheckHarnessObject<T>(T harnessTypeObject) where T : SchematicObject, IHasHarnessType
    {
        string harnessType = harnessTypeObject.GetHarnessType();

        if (!string.IsNullOrEmpty(harnessType) && !harnessDefs.ContainsKey(harnessType))
        {
            AddViolation(new UnknownHarnessDefinitionName(TErrorKind.UnknownHarnessDefinitionName, harnessTypeObject, harnessType), harnessTypeObject.GetNoErcsCollectiveInfo());
        }
    }
}
