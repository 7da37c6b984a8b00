/*
 * Fills in the auto cross references project option when it is still undefined, and does so at
 * most once per plugin instance. The value is 1 when the original project already has cross
 * references and 0 otherwise. It is stored in the container's options, and a queued notification
 * writes the same value back to the original project.
 */
using System;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Data.Project.Project;

namespace Melnotro.Sch.Compilation.Compiler.Plugins
{
    public class AutoCrossReferencesOptionUpdaterPlugin : OneTimeRunCompilerPlugin
    {
        public override string Name => "AutoCrossReferencesOptionUpdater";

        protected override bool ExecuteInternal(PluginsInput input, PluginsResult result)
        {
            var projectOptions = input.ProjectOptions;
            // An already defined option needs no work, but returning true still marks the plugin
            // as executed.
            if (!projectOptions.AreAutoCrossReferencesUndefined()) return true;
            var originalProject = input.Project;
            var container = input.ProjectContainer;
            var autoCrossReferencesToUse = Convert.ToInt32(ProjectUtils.IsCrossRefAddedToProject(originalProject));
            container.ProjectOptions = projectOptions.UpdateAutoCrossReferences(autoCrossReferencesToUse);

            container.RegisterCompilationNotification(
                () =>
                {
                    var project = container.OriginalProject;
                    if (project is RT_Workspace.IProjectProperties projectProperties)
                    {
                        projectProperties.DM_SetAutoCrossReferences(autoCrossReferencesToUse);
                        if (autoCrossReferencesToUse == 1)
                        {
                            // Only the value 1 marks the project modified; writing 0 leaves its
                            // modified state as it was.
                            project.DM_SetModified();
                        }
                    }
                },
                originalProject.Version,
                CompileNotificationType.RefreshProjectComponents
            );
            return true;
        }
    }
}
