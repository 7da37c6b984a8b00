/*
 * Looks up a named parameter on the workspace project whose full path matches the given one,
 * comparing both path and name while ignoring case, and reports whether a value was found.
 */
using System;
using DXP;
using RT_Workspace;

namespace Melnotro.Sch.Core.Design
{
    /// <summary>
    /// Resolves a special string of a project by name: the value of the parameter of that name of
    /// the workspace project with this file path, ignoring case.
    /// </summary>
    public class ProjectSpecialStringResolver
    {
        private readonly string projectFilePath;

        public ProjectSpecialStringResolver(string projectFilePath)
        {
            // A null path is stored as empty, so it matches only a project that reports an empty
            // full path.
            this.projectFilePath = projectFilePath ?? string.Empty;
        }

        /// <summary>
        /// Gives false and a null value when there is no workspace or no matching parameter. Every
        /// project with a matching path is searched, and the first parameter whose name matches
        /// wins.
        /// </summary>
        public bool TryGet(string name, out string value)
        {
            value = null;
            // A workspace that is missing or does not implement IWorkspace leaves nothing to
            // search.
            if (!(GlobalVars.DXPWorkSpace is IWorkspace workspace))
            {
                return false;
            }

            for (int projectIndex = 0; projectIndex < workspace.DM_ProjectCount(); projectIndex++)
            {
                IProject project = workspace.DM_Projects(projectIndex);
                // Null projects are skipped, and so are null parameters below.
                if (project == null || !string.Equals(project.DM_ProjectFullPath(), projectFilePath, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                for (int parameterIndex = 0; parameterIndex < project.DM_ParameterCount(); parameterIndex++)
                {
                    IParameter parameter = project.DM_Parameters(parameterIndex);
                    if (parameter != null && string.Equals(parameter.DM_Name(), name, StringComparison.OrdinalIgnoreCase))
                    {
                        value = parameter.DM_Value();
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
