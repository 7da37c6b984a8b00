/*
 * Groups harness connectors by harness type during the visits, then in Finish compares each group
 * with the project's harness definition for that type. The project visit has to come before
 * Finish, because CheckHarness and CreateViolation read the definitions and the project it stores.
 * A connector conflicts when its distinct entry designators differ in number from the definition's
 * entries, or when a designator is not the first value of any unwound definition entry. Each
 * harness type yields at most one violation, which lists every connector in the group and one
 * definition info per distinct harness file path.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Compilation.DesignExtensions;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model.Harness;
using Melnotro.Sch.Data.Project.Harness;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Harnesses;
using Melnotro.Sch.Base.Utils;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Harnesses;

public class HarnessDefinitionConflictCheck : SchematicViolationCheck
{
    private ProjectHarnessDefinitionsStatic harnessDefinitions;
    private ProjectData project;
    /// <summary>
    /// Keys compare case-insensitively, so connectors typed "Bus" and "BUS" share one list and one
    /// definition lookup.
    /// </summary>
    private readonly Dictionary<string, List<HarnessConnector>> harnesses = new Dictionary<string, List<HarnessConnector>>(StringComparer.OrdinalIgnoreCase);

    public HarnessDefinitionConflictCheck() : base(TErrorKind.eHarnessDefinitionConflict)
    {
    }

    public override void Visit(ProjectData project)
    {
        this.project = project;
        harnessDefinitions = project.HarnessDefinitions;
    }

    public override void Visit(HarnessConnector harnessConnector)
    {
        string harnessType = harnessConnector.GetHarnessType();
        if (!harnesses.TryGetValue(harnessType, out var list))
            harnesses.Add(harnessType, list = new List<HarnessConnector>());

        list.Add(harnessConnector);
    }

    public override void Finish()
    {
        foreach (var instance in harnesses)
        {
            CheckHarness(instance.Key, instance.Value);
        }
    }

    private void CheckHarness(string harnessType, List<HarnessConnector> harnessConnectors)
    {
        // One set is reused for every connector in the group. It ignores case, so designators "A"
        // and "a" count as one name.
        HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        var harnessDefinition = harnessDefinitions.GetOrCreateHarnessDefinition(harnessType);
        foreach (HarnessConnector harnessConnector in harnessConnectors)
        {
            names.Clear();
            foreach (HarnessEntry entry in harnessConnector.GetHarnessEntries())
            {
                names.Add(entry.Designator);
            }

            // Example: a connector with entries A, B and A gives two names, so against a
            // three-entry definition it conflicts.
            if (names.Count != harnessDefinition.Entries.Count)
            {
                CreateViolation(harnessConnector, harnessConnectors);
                // Returning ends the whole group at the first conflicting connector, so the later
                // connectors of this type are not examined.
                return;
            }

            foreach (HarnessEntry entry in harnessConnector.GetHarnessEntries())
            {
                if (!IsEntryPartOfDefinition(harnessDefinition.EntriesUnwind, entry.Designator))
                {
                    CreateViolation(harnessConnector, harnessConnectors);
                    return;
                }
            }
        }
    }

    private bool IsEntryPartOfDefinition(IEnumerable<HarnessEntryDef[]> defEntries, string entryToCheck)
    {
        foreach (var entry in defEntries)
        {
            // Empty unwound entries are skipped, and only the first element of each array is
            // matched against the designator.
            if (entry.Length > 0 && entry[0].Value.Equals(entryToCheck, StringComparison.OrdinalIgnoreCase))
                return true;
        }

        return false;
    }

    private void CreateViolation(HarnessConnector detectedConnector, List<HarnessConnector> harnessConnectors)
    {
        var defs = new List<HarnessDefinitionInfo>();
        // Several connectors on one schematic map to the same harness file path, so the set keeps
        // a single definition info per path.
        var knownPaths = new HashSet<string>();
        foreach (var harnessConnector in harnessConnectors)
        {
            var schematic = harnessConnector.GetSchematic(project);
            string filePath = schematic.GetFilePath().ChangeToHarnessFilePath();
            if (knownPaths.Add(filePath))
            {
                var info = new HarnessDefinitionInfo(Layer2Id.Create(), filePath, schematic);
                defs.Add(info);
            }
        }

        // The violation gets empty collective info instead of the suppression of any one
        // connector.
        AddViolation(new HarnessDefinitionConflict(TErrorKind.eHarnessDefinitionConflict, detectedConnector, harnessConnectors, defs), NoErcsCollectiveInfo.Empty);
    }
}
