/*
 * Checks that a part on a sheet reached through more than one hierarchy path has matching
 * alternate-component variations on every path, for each project variant. The compiled-data visit
 * must run first to store the hierarchies and variants. Each sheet visit then gathers that sheet's
 * hierarchy paths, which the part visits on that sheet use. The first path is the baseline and
 * every other path is compared with it, giving at most one violation per part and variant.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Others;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Others
{
    public class MultiChannelAlternateCheck : SchematicViolationCheck
    {
        private IReadOnlyList<ProjectVariant> projectVariants;
        private ProjectHierarchies hierarchies;
        private IReadOnlyList<HierarchyPath> hierarchyPaths;

        public MultiChannelAlternateCheck() : base(TErrorKind.eErrMultiChannelAlternate)
        {

        }

        public override void Visit(CompiledData compiledData)
        {
            hierarchies = compiledData.Hierarchies;
            projectVariants = compiledData.ProjectVariants;
        }

        public override void Visit(SchematicData schematic)
        {
            base.Visit(schematic);
            // With no variants the path list is empty, so part visits return at once without
            // touching hierarchy data.
            hierarchyPaths = projectVariants.Count == 0 ?
                new List<HierarchyPath>() :
                hierarchies.GetAllHierarchy(schematic.Id);
        }

        public override void Visit(Part part)
        {
            // A single path has nothing to compare against.
            if (hierarchyPaths.Count <= 1)
            {
                return;
            }

            foreach (var projectVariant in projectVariants)
            {
                var multichannelAlternate = Check(part, projectVariant, hierarchyPaths);
                if (multichannelAlternate != null)
                {
                    AddViolation(multichannelAlternate, part.GetNoErcsCollectiveInfo());
                }
            }
        }

        private static MultiChannelAlternate Check(Part part, ProjectVariant projectVariant, IReadOnlyList<HierarchyPath> hierarchyPaths)
        {
            // The part's unique id combined with a hierarchy path is the key that variations are
            // looked up by. Path 0 is the baseline, and the null test below covers a baseline with
            // no variation.
            var idsPath = hierarchyPaths[0].GetUniqueIdsPathString(part.GetUniqueId());
            projectVariant.TryGetVariationByUniqueId(idsPath, out Variation basePartVariation);

            // When the baseline is an alternate, every other path needs a variation that is also
            // an alternate and passes AreEquivalent; otherwise a violation is returned.
            if (basePartVariation != null && basePartVariation.Kind == TVariationKind.eVariationKind_AlternateComponent)
            {
                for (var hierarchyIndex = 1; hierarchyIndex < hierarchyPaths.Count; hierarchyIndex++)
                {
                    idsPath = hierarchyPaths[hierarchyIndex].GetUniqueIdsPathString(part.GetUniqueId());

                    if (!projectVariant.TryGetVariationByUniqueId(idsPath, out var currPartVariation))
                    {
                        return new MultiChannelAlternate(TErrorKind.eErrMultiChannelAlternate,
                            part, projectVariant.Description);
                    }

                    if (currPartVariation.Kind == TVariationKind.eVariationKind_AlternateComponent && AreEquivalent(basePartVariation, currPartVariation))
                    {
                        continue;
                    }

                    return new MultiChannelAlternate(TErrorKind.eErrMultiChannelAlternate,
                        part, projectVariant.Description);
                }
            }
            else
            {
                // When the baseline is not an alternate, any other path carrying an alternate is a
                // mismatch; paths with no variation or a different kind are accepted.
                for (var hierarchyIndex = 1; hierarchyIndex < hierarchyPaths.Count; hierarchyIndex++)
                {
                    idsPath = hierarchyPaths[hierarchyIndex].GetUniqueIdsPathString(part.GetUniqueId());
                    if (projectVariant.TryGetVariationByUniqueId(idsPath, out var currPartVariation)
                        && currPartVariation.Kind == TVariationKind.eVariationKind_AlternateComponent)
                    {
                        return new MultiChannelAlternate(TErrorKind.eErrMultiChannelAlternate,
                            part, projectVariant.Description);
                    }
                }
            }

            return null;
        }

        private static bool AreEquivalent(Variation basePartVariation, Variation currPartVariation)
        {
            // Two missing library links are equivalent, and exactly one missing is not. With both
            // present, footprints must match ignoring case. Items are then compared by
            // DesignItemId when both VaultGuid strings are empty, and by ItemGuid otherwise,
            // including when only one is empty.
            if (basePartVariation.AlternateLibraryLink != null)
            {
                if (currPartVariation.AlternateLibraryLink != null)
                {
                    var basePartVariationLink = basePartVariation.AlternateLibraryLink;
                    var currPartVariationLink = currPartVariation.AlternateLibraryLink;

                    if (!basePartVariationLink.Footprint.Equals(currPartVariationLink.Footprint, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }

                    if (basePartVariationLink.VaultGuid.Length == 0 && currPartVariationLink.VaultGuid.Length == 0)
                    {
                        return basePartVariationLink.DesignItemId.Equals(currPartVariationLink.DesignItemId, System.StringComparison.OrdinalIgnoreCase);
                    }

                    return basePartVariationLink.ItemGuid.Equals(currPartVariationLink.ItemGuid, System.StringComparison.OrdinalIgnoreCase);
                }

                return false;
            }

            return currPartVariation.AlternateLibraryLink == null;
        }
    }
}
