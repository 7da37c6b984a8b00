// Stand-in for the host's Melnotro.Edp.Classes.EdpExtenstions: workspace look-ups.
using System;
using RT_Workspace;

namespace Melnotro.Edp.Classes
{
    public static class EdpExtenstions
    {
        /// <summary>The open project whose project file is at the path, or null.</summary>
        public static IProject GetProjectFromPath(string fullPath)
        {
            var workspace = EDP.GlobalVars.EDPWorkspace;
            for (int i = 0; i < (workspace?.DM_ProjectCount() ?? 0); i++)
            {
                var project = workspace.DM_Projects(i);
                if (string.Equals(project.DM_ProjectFullPath(), fullPath, StringComparison.OrdinalIgnoreCase))
                    return project;
            }
            return null;
        }
    }
}
