/*
 * Repairs annotations and variants that refer to unique ids which have changed, and does so at
 * most once per plugin instance. It takes the id mappings held by the container for the project
 * version. If there are any, it fixes annotations, rebuilds hierarchies from the fixed
 * annotations, fixes variants against those hierarchies and registers follow-up notifications. In
 * every case it writes the hierarchies, the container's variants and the container's annotations
 * into the result.
 */
using Melnotro.Sch.Compilation.Compiler.PluginsUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.ProjectUtils;

namespace Melnotro.Sch.Compilation.Compiler.Plugins
{
    public class UniqueIdsRepairerPlugin : OneTimeRunCompilerPlugin
    {
        public override string Name => "UniqueIdsRepairer";

        protected override bool ExecuteInternal(PluginsInput input, PluginsResult result)
        {
            var project = input.Project;
            var hierarchies = input.Hierarchies;
            var projectOptions = input.ProjectOptions;
            var container = input.ProjectContainer;
            var uniqueIdMappingsMap = container.TakeUniqueIdMappingsMap(project.Version);

            // An empty map skips all repair work, but the result is still filled below.
            if (uniqueIdMappingsMap.Count != 0)
            {
                var structure = input.ProjectStructure;
                var fixedAnnotations = AnnotationsConsistencyStrategy.FixAnnotations(
                    project,
                    structure,
                    hierarchies,
                    input.Annotations,
                    uniqueIdMappingsMap,
                    container
                );
                if (fixedAnnotations != null)
                {
                    // Fixed annotations are stored on the container before variants are fixed, so
                    // variant matching reads them through Container.Annotations.
                    container.Annotations = fixedAnnotations;
                    // Hierarchies are rebuilt only when annotations were fixed; otherwise the
                    // input hierarchies are used for the variant fix.
                    hierarchies = HierarchyBuilder.Build(project, structure, projectOptions, fixedAnnotations);
                }

                var fixedVariants = VariationsConsistencyStrategy.FixVariations(
                    project,
                    structure,
                    hierarchies,
                    input.ProjectVariants,
                    uniqueIdMappingsMap,
                    container
                );
                // A null return means no variant changed, so the container keeps its current
                // variants.
                if (fixedVariants != null)
                {
                    container.SetProjectVariants(fixedVariants, requestCompilation: false);
                }

                UniqueIdUtils.RegisterNotificationsRelatedToUniqueIdsFixes(
                    project,
                    uniqueIdMappingsMap,
                    container
                );
            }

            result.Hierarchies = hierarchies;
            // Variants and annotations are read back from the container, so the result reflects
            // any fixes made above.
            result.ProjectVariants = container.Variants;
            result.Annotations = container.Annotations;
            // Returning true marks the plugin as executed, so later calls skip it even if new
            // mappings appear.
            return true;
        }
    }
}
