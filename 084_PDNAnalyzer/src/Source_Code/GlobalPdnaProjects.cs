/*
 * Keeps one PdnaProject per project for the whole process: GetPdnaProject creates it on the first
 * request and returns that same instance afterwards.
 */
using System.Collections.Generic;
using PDNAnalyzer.Datastructures;

namespace PDNAnalyzer.Source_Code
{
    public static class GlobalPdnaProjects
    {
        private static Dictionary<EDP.IProject, PdnaProject> pdnaProjects = new Dictionary<EDP.IProject, PdnaProject>();

        public static PdnaProject GetPdnaProject(EDP.IProject project)
        {
            var key = project;
            if (!pdnaProjects.ContainsKey(key))
            {
                var pdnaProject = new PdnaProject(project);
                pdnaProjects[key] = pdnaProject;
            }
            return pdnaProjects[key];
        }
    }
}
