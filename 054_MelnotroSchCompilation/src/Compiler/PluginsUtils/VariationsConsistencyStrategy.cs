/*
 * Rewrites project variants after unique ids change, building on
 * ProjectExtensionsConsistencyStrategy through a fresh instance created by the static
 * FixVariations. For each variation, the designator is stored in a field that the overrides
 * GetUniqueIdPathExtension and MatchesCurrentPartDesignator read. Meanwhile
 * DoesUniqueIdPathHaveToBeReplaced yields the ids the variation should now cover. A variation can
 * become several, one per resulting id, and a variant is copied only when one of its variations
 * changed. A per-variant action, if invoked, passes each id change on to the original project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Utils;

namespace Melnotro.Sch.Compilation.Compiler.PluginsUtils
{
    public class VariationsConsistencyStrategy : ProjectExtensionsConsistencyStrategy
    {
        /// <summary>
        /// This holds the designator of the variation being processed and is overwritten before
        /// each GetFixedVariations call. An empty string makes MatchesCurrentPartDesignator accept
        /// every part.
        /// </summary>
        private string currentPartPhysicalDesignator;

        /// <summary>
        /// The constructor is private, so callers go through the static FixVariations, which
        /// creates one instance per call.
        /// </summary>
        private VariationsConsistencyStrategy(
            ProjectData project,
            ProjectStructure structure,
            ProjectHierarchies hierarchies,
            IReadOnlyDictionary<string, IReadOnlyList<UniqueIdMappingInfo>> uniqueIdMappingsMap,
            ProjectContainer container
        ) : base(project, structure, hierarchies, uniqueIdMappingsMap, container)
        {
        }

        public static IReadOnlyList<ProjectVariant> FixVariations(
            ProjectData project,
            ProjectStructure structure,
            ProjectHierarchies hierarchies,
            IReadOnlyList<ProjectVariant> projectVariants,
            IReadOnlyDictionary<string, IReadOnlyList<UniqueIdMappingInfo>> uniqueIdMappingsMap,
            ProjectContainer container
        ) => new VariationsConsistencyStrategy(
            project,
            structure,
            hierarchies,
            uniqueIdMappingsMap,
            container
        ).FixVariations(projectVariants);

        private IReadOnlyList<ProjectVariant> FixVariations(IReadOnlyList<ProjectVariant> projectVariants)
        {
            // Null, not an empty list, signals no change; an empty input returns null before any
            // work is done.
            if (projectVariants.Count == 0) return null;
            var projectVariantsWithFixedVariations = new List<ProjectVariant>();
            var hasAnyProjectVariantChanged = false;
            foreach (var projectVariant in projectVariants)
            {
                var fixAction = GetFixActionForProjectVariantVariations(projectVariant);
                var fixedProjectVariant = GetProjectVariantWithFixedVariations(
                    projectVariant,
                    fixAction,
                    out var hasProjectVariantChanged
                );
                // Unchanged variants are added as the same instances, so the returned list keeps
                // the input order and length.
                projectVariantsWithFixedVariations.Add(fixedProjectVariant);
                hasAnyProjectVariantChanged |= hasProjectVariantChanged;
            }

            // When nothing changed, the built list is discarded and callers keep their current
            // variants.
            if (!hasAnyProjectVariantChanged) return null;
            return projectVariantsWithFixedVariations;
        }

        /// <summary>
        /// The closure captures the variant, so each forwarded change carries its UniqueId and
        /// Description. The null-conditional operator skips the call when there is no original
        /// project.
        /// </summary>
        private Action<string, string, string, bool> GetFixActionForProjectVariantVariations(ProjectVariant projectVariant) => (
            oldUniqueId,
            newUniqueId,
            physicalDesignator,
            removeOriginal
        ) =>
        {
            Container.OriginalProject?.DM_FixVariationAfterUniqueIdChange(
                oldUniqueId,
                newUniqueId,
                physicalDesignator,
                projectVariant.UniqueId,
                projectVariant.Description,
                removeOriginal
            );
        };

        private ProjectVariant GetProjectVariantWithFixedVariations(
            ProjectVariant projectVariant,
            Action<string, string, string, bool> fixAction,
            out bool hasProjectVariantChanged
        )
        {
            // This starts as a copy of the variant with no variations. Every resulting variation,
            // changed or not, is added back, so the copy is complete when returned.
            var fixedProjectVariant = new ProjectVariant(projectVariant, Enumerable.Empty<Variation>());
            var hasAnyVariationChanged = false;
            foreach (var variation in projectVariant.GetVariations())
            {
                currentPartPhysicalDesignator = variation.Designator;
                var variationsWithFixedIds = GetFixedVariations(
                    variation,
                    fixedProjectVariant,
                    fixAction,
                    out var hasVariationChanged
                );
                foreach (var variationWithFixedId in variationsWithFixedIds)
                {
                    fixedProjectVariant.AddVariation(variationWithFixedId);
                }

                hasAnyVariationChanged |= hasVariationChanged;
            }

            hasProjectVariantChanged = hasAnyVariationChanged;
            // When no variation changed, the original instance is returned and the built copy is
            // dropped.
            return hasProjectVariantChanged ? fixedProjectVariant : projectVariant;
        }

        private IEnumerable<Variation> GetFixedVariations(
            Variation variation,
            ProjectVariant fixedProjectVariant,
            Action<string, string, string, bool> fixAction,
            out bool hasVariationChanged
        )
        {
            var uniqueId = variation.UniqueId;
            // When this returns true, uniqueIds lists the ids the variation should cover after the
            // change.
            if (DoesUniqueIdPathHaveToBeReplaced(uniqueId, isOriginalUniqueIdNecessary: true, fixAction, out var uniqueIds))
            {
                var newVariations = new List<Variation>();
                foreach (var uniqueIdToReplace in uniqueIds)
                {
                    // An id equal to the current one, ignoring case, keeps the original variation
                    // object. Each other id gets a clone pointing at that id and at the fixed
                    // variant's Id. Example: old id X with the result list X, Y yields the
                    // original plus one clone for Y.
                    if (uniqueIdToReplace.Equals(uniqueId, StringComparison.OrdinalIgnoreCase))
                    {
                        newVariations.Add(variation);
                    }
                    else
                    {
                        var fixedVariation = new Variation(variation, uniqueIdToReplace, fixedProjectVariant.Id);
                        if (variation.PartDefinition != null)
                        {
                            // The clone gets its own part definition, built from the original's
                            // via ReplicateUsingVariation using the clone and the fixed variant.
                            fixedVariation.PartDefinition = PartDefinitionUtils.ReplicateUsingVariation(
                                variation.PartDefinition,
                                fixedVariation,
                                fixedProjectVariant
                            );
                        }

                        newVariations.Add(fixedVariation);
                    }
                }

                // This is marked changed even if the list holds only the original variation.
                hasVariationChanged = true;
                return newVariations;
            }

            hasVariationChanged = false;
            // Unchanged variations pass through as a one-item sequence.
            return variation.ToSingleItemSequence();
        }

        /// <summary>
        /// Supplies the current variation's designator as the unique id path extension.
        /// </summary>
        protected override string GetUniqueIdPathExtension() => currentPartPhysicalDesignator;

        /// <summary>
        /// Always false, so this strategy never accepts a part's unique id directly.
        /// </summary>
        protected override bool CanPartUniqueIdBeUsedDirectly(string partUniqueId) => false;

        protected override bool MatchesCurrentPartDesignator(
            Part part,
            HierarchyPath hierarchyPath,
            ProjectHierarchies hierarchies,
            ProjectData projectData
        )
        {
            // An empty designator matches any part without computing one.
            if (currentPartPhysicalDesignator.Length == 0) return true;
            // Otherwise the part's physical designator for this hierarchy path is derived from the
            // container's options and annotations, then compared without regard to case.
            var physicalDesignator = ConnectionSignalUtils.GetComponentPhysicalDesignator(
                part,
                hierarchyPath,
                hierarchies,
                Container.ProjectOptions,
                projectData,
                Container.Annotations,
                Container
            );
            return physicalDesignator.Equals(
                currentPartPhysicalDesignator,
                StringComparison.OrdinalIgnoreCase
            );
        }

        /// <summary>
        /// Sheet symbols never match by schematic file name in this strategy.
        /// </summary>
        protected override bool MatchesCurrentSchematicFileName(SheetSymbol sheetSymbol) => false;
    }
}
