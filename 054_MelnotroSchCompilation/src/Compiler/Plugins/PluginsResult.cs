/*
 * Mutable output that plugins fill with hierarchies, variants and annotations. The constructor
 * seeds it with the starting values, so whatever a plugin leaves unchanged passes through as it
 * was.
 */
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.Compilation.Compiler.Plugins
{
    public class PluginsResult
    {
        public ProjectHierarchies Hierarchies { get; set; }

        public IReadOnlyList<ProjectVariant> ProjectVariants { get; set; }

        public Annotations Annotations { get; set; }

        public PluginsResult(
            ProjectHierarchies initHierarchies,
            IReadOnlyList<ProjectVariant> initProjectVariants,
            Annotations initAnnotations)
        {
            Hierarchies = initHierarchies;
            ProjectVariants = initProjectVariants;
            Annotations = initAnnotations;
        }
    }
}
