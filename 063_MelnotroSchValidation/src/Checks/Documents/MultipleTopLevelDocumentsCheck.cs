/*
 * In hierarchical flatten modes, reports when the project has more than one top-level schematic
 * and picks one candidate as the suggested top. Top-level schematics are the children of the entry
 * keyed by Layer2Id.Empty, which serves as the root. The preferred candidate has the most child
 * schematics, and ties go to the name that sorts first under the alphanumeric comparer. A single
 * violation carries the chosen schematic plus every candidate, the chosen one included.
 */
using System.Collections.Generic;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Documents;
using Melnotro.Sch.Layer2Base.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Documents;

public class MultipleTopLevelDocumentsCheck : SchematicViolationCheck
{
    public MultipleTopLevelDocumentsCheck() : base(TErrorKind.MultipleTopLevelDocuments)
    {
    }

    public override void Visit(CompiledData compiledData)
    {
        if (!ProjectUtils.IsOneOfHierarchicalScopes(compiledData.HierarchyMode))
        {
            // we are not in "per project" flattened mode
            return;
        }

        var structure = compiledData.ProjectStructure;

        var schematics = compiledData.Project.Schematics;

        // The indexer is used rather than TryGetValue, so the root entry must be present here.
        var parentSchEntryInfos = structure.GetSchematicEntriesWithIgnores()[Layer2Id.Empty].GetChildSchematicsInfos();

        // Zero or one root child means there is at most one top-level document, so nothing is
        // reported.
        if (parentSchEntryInfos.Count <= 1)
        {
            return;
        }

        var topLevelSchematicCandidates = new List<SchematicData>(parentSchEntryInfos.Count);

        int maxChildrenCount = 0;
        SchematicData resultSchematic = default;

        foreach (var schematicEntryInfo in parentSchEntryInfos)
        {
            var schematicData = schematics.Get(schematicEntryInfo.ChildSchematicId);
            int currentSchematicChildrenCount = structure.GetSchematicChildSchematicsInfos(schematicData.Id).Count;
            topLevelSchematicCandidates.Add(schematicData);

            // Example: A has 3 children, B has 5, C has 5; B replaces A on count, then C replaces
            // B only if the comparer ranks B's name after C's, so B stays because it sorts first.
            if (resultSchematic == null
                || maxChildrenCount < currentSchematicChildrenCount
                || (maxChildrenCount == currentSchematicChildrenCount && AlphaNumericComparatorFast.Instance.Compare(resultSchematic.GetName(), schematicData.GetName()) > 0))
            {
                resultSchematic = schematicData;
                maxChildrenCount = currentSchematicChildrenCount;
            }
        }

        AddViolation(new MultipleTopLevelDocuments(resultSchematic, topLevelSchematicCandidates), NoErcsCollectiveInfo.Empty);
    }
}
