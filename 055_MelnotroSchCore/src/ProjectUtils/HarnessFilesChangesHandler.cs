using System;
using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.Core.ProjectUtils
{
    /// <summary>
    /// Re-reads a custom harness file of the project when it changes on disk, then merges the
    /// project's harness definitions again. Harness files the project does not list are ignored.
    /// </summary>
    public class HarnessFilesChangesHandler
    {
        private readonly ProjectData projectData;
        private readonly Func<bool> refreshProjectHarnessDefinitions;

        public HarnessFilesChangesHandler(ProjectData projectData, Func<bool> refreshProjectHarnessDefinitions)
        {
            this.projectData = projectData;
            this.refreshProjectHarnessDefinitions = refreshProjectHarnessDefinitions;
        }

        public void HandleNotification(string harnessFilePath)
        {
            if (projectData.GetCustomHarnessDefinitionsMap().TryGetValue(harnessFilePath, out var definitions))
            {
                definitions.RefreshHarnessDefinitions();
                refreshProjectHarnessDefinitions();
            }
        }
    }
}
