/*
 * Reports a part when a project variant has a variation found by the part's designator but not by
 * its hierarchical unique-id path, once for each such variant. The project visit stores the
 * variants before the part visits use them.
 */
using System.Collections.Generic;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Others;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Others
{
    public class VariantIntegrityCheck : ProjectViolationCheck
    {
        private IReadOnlyList<ProjectVariant> projectVariants;

        public VariantIntegrityCheck() : base(TErrorKind.eErrProjectVariantsIntegrity)
        {
        }

        public override void Visit(ProjectData project, CompiledData compiledData)
        {
            base.Visit(project, compiledData);
            projectVariants = compiledData.ProjectVariants;
        }

        public override void Visit(IPartInfo partInfo)
        {
            // Alternate parts are skipped entirely.
            if (!partInfo.IsAlternatePart)
            {
                Check(partInfo);
            }
        }

        private void Check(IPartInfo partInfo)
        {
            foreach (var projectVariant in projectVariants)
            {
                var idsPath = partInfo.HierarchyPath.GetUniqueIdsPathString(partInfo.UniqueId);
                // Only this combination counts: a part matched by its unique-id path, or matched
                // by neither key, produces nothing.
                if (!projectVariant.TryGetVariationByUniqueId(idsPath, out Variation variation)
                    && projectVariant.TryGetVariationByDesignator(partInfo.FullDesignatorInfo.ComponentPhysicalDesignator, out variation))
                {
                    AddViolation(new VariantIntegrity(TErrorKind.eErrProjectVariantsIntegrity, partInfo.Part, projectVariant.Description),
                        GetNoErcInfo(partInfo.Part));
                }
            }
        }
    }
}
