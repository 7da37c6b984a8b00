/*
 * Bundles everything a compiler plugin reads in one run: the project, its structure and
 * hierarchies, options, variants, annotations, structure differences, the owning container and
 * global settings. Every property is get-only and is set once in the constructor, so plugins
 * cannot reassign any member of this struct.
 */
using System.Collections.Generic;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.ProjectUtils;

namespace Melnotro.Sch.Compilation.Compiler.Plugins
{
    public struct PluginsInput
    {
        public ProjectData Project { get; }

        public ProjectStructure ProjectStructure { get; }

        /// <summary>
        /// Plugins that rebuild hierarchies leave this value alone and report the new hierarchies
        /// through PluginsResult instead.
        /// </summary>
        public ProjectHierarchies Hierarchies { get; }

        public ProjectOptions ProjectOptions { get; }

        public IReadOnlyList<ProjectVariant> ProjectVariants { get; }

        public Annotations Annotations { get; }

        /// <summary>
        /// A flags value that plugins test with HasFlag or a bitwise AND, for example against
        /// Structure or TrueDuplicatesCorrespondingState.
        /// </summary>
        public ProjectStructuresDifferences ProjectStructuresDiffs { get; }

        /// <summary>
        /// The container is mutable even though this struct is not: plugins change options,
        /// annotations and variants on it and register notifications through it.
        /// </summary>
        public ProjectContainer ProjectContainer { get; }

        public IGlobalSettings GlobalSettings { get; }

        public PluginsInput(
            ProjectData project,
            ProjectStructure projectStructure,
            ProjectHierarchies hierarchies,
            ProjectOptions projectOptions,
            IReadOnlyList<ProjectVariant> projectVariants,
            Annotations annotations,
            ProjectStructuresDifferences projectStructuresDiffs,
            ProjectContainer projectContainer,
            IGlobalSettings globalSettings)
        {
            Project = project;
            ProjectStructure = projectStructure;
            Hierarchies = hierarchies;
            ProjectOptions = projectOptions;
            ProjectVariants = projectVariants;
            Annotations = annotations;
            ProjectStructuresDiffs = projectStructuresDiffs;
            ProjectContainer = projectContainer;
            GlobalSettings = globalSettings;
        }
    }
}
