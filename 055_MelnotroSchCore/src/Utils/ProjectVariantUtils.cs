using System.Collections.Generic;

using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Project = Melnotro.Sch.Data.Project.Project;

namespace Melnotro.Sch.Core.Utils
{
    public static class ProjectVariantUtils
    {
        /// <summary>
        /// Creates part definition for variations based on the altlib links and LibraryCache
        /// </summary>
        public static void CreatePartDefinitionsForVariations(IReadOnlyList<ProjectVariant> variants, LibraryCache libraryCache)
        {
            foreach (var variant in variants)
            {
                //Go through each variation with Alternate library link and replicate the component data to create a variation
                //Update the library link with information of the component(such as hash, library path) that is being replicated
                foreach (Variation variation in variant.GetVariationsByKind(RT_Workspace.TVariationKind.eVariationKind_PartChoice))
                {
                    // Only part-choice variations whose link is a Project.AlternateLibraryLink and
                    // found in the cache get a part definition; others keep what they had.
                    if (variation.AlternateLibraryLink is Project.AlternateLibraryLink link
                        && libraryCache.TryGetComponent(link, out var part))
                    {
                        variation.PartDefinition = PartDefinitionUtils.ReplicateUsingVariation(part, variation, variant);

                        // The link is updated after replicating so it records the library path of
                        // the component that was copied.
                        if (libraryCache.GetCorrectLibraryFilePath(link.SourceLibraryName, link.VaultGuid,
                            out var libraryPath))
                            link.UpdateLibraryData(libraryPath);

                        // The footprint is only rewritten when the variation's value differs from
                        // the link's, compared case-sensitively.
                        if (variation.TryGetParameter("Footprint", out var footprint) &&
                            !footprint.Equals(link.Footprint))
                            link.UpdateFootprintData(footprint);
                    }
                }
            }
        }
    }
}
