/*
 * Detects cycles in the schematic hierarchy by a depth-first walk over child schematics as
 * reported by the project structure. Visit(CompiledData) starts a walk from every schematic, with
 * a path set holding the schematics on the current branch. Finding a child that is already on that
 * path reports the parent and child pair. A set shared by all starts ensures each schematic's
 * children are expanded at most once.
 */
using System.Collections.Generic;

using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Documents;
using Melnotro.Sch.Layer2Base.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Documents;

public class CircularDocumentDependencyCheck : SchematicViolationCheck
{
    private ProjectStructure structure;

    /// <summary>
    /// Persists across all root starts, so a schematic reached again from another start or branch
    /// is skipped immediately.
    /// </summary>
    private readonly HashSet<Layer2Id> visitedSchematicsIds = new();

    public CircularDocumentDependencyCheck()
        : base(TErrorKind.CircularSheet)
    {
    }

    public override void Visit(CompiledData compiledData)
    {
        structure = compiledData.ProjectStructure;

        var schematicsPath = new HashSet<Layer2Id>();

        foreach (var schematicData in compiledData.Project.Schematics.Values)
        {
            schematicsPath.Add(schematicData.Id);
            Check(schematicData, compiledData.Project.Schematics, schematicsPath);
            schematicsPath.Remove(schematicData.Id);
        }
    }

    private void Check(SchematicData schematicData, ISchematicsCollection schematics, HashSet<Layer2Id> visited)
    {
        if (!visitedSchematicsIds.Add(schematicData.Id))
        {
            return;
        }

        var schematicChildSchematicsInfos = structure.GetSchematicChildSchematicsInfos(schematicData.Id);

        foreach (var schematicEntryInfo in schematicChildSchematicsInfos)
        {
            var childSchematicData = schematics.Get(schematicEntryInfo.ChildSchematicId);

            // A child already on the current branch closes a cycle; after reporting, the method
            // returns, so remaining siblings of this parent are not explored.
            if (!visited.Add(childSchematicData.Id))
            {
                AddViolation(new CircularDocumentDependency(schematicData, childSchematicData), NoErcsCollectiveInfo.Empty);
                return;
            }

            Check(childSchematicData, schematics, visited);

            // Removing the child after recursion keeps the set equal to the current branch, so a
            // schematic reached by two separate branches is not mistaken for a cycle.
            visited.Remove(childSchematicData.Id);
        }
    }
}
