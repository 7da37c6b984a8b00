// Stand-in for the host's Melnotro.Edp.Classes.EdpExtenstions: workspace look-ups.
using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>The open project that holds the sheet object (or the sheet itself), or null.</summary>
        public static IProject GetProject(this Rt_Schematic.ISch_BasicContainer container)
        {
            var path = (container as Rt_Schematic.ISch_Document ?? container?.GetState_OwnerSchDocument())?.GetState_DocumentName();
            return string.IsNullOrEmpty(path) ? null : EDP.GlobalVars.EDPWorkspace?.DM_GetDocumentFromPath(path)?.DM_Project();
        }

        /// <summary>
        /// Path, name and safe name (letters and digits only) of each physical copy of the
        /// project's logical document with this unique id.
        /// </summary>
        public static List<Tuple<string, string, string>> GetPhysicalDocumentNames(this IProject project, string documentUniqueId)
        {
            var names = new List<Tuple<string, string, string>>();
            for (int i = 0; i < project.DM_LogicalDocumentCount(); i++)
            {
                var document = project.DM_LogicalDocuments(i);
                if (document.DM_UniqueId() != documentUniqueId)
                    continue;
                for (int j = 0; j < document.DM_PhysicalDocumentCount(); j++)
                {
                    var physical = document.DM_PhysicalDocument(j);
                    var name = physical.DM_PhysicalInstanceName() ?? "";
                    names.Add(Tuple.Create(physical.DM_PhysicalInstancePath(), name, new string(name.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray())));
                }
            }
            return names;
        }

        /// <summary>A variant is known by its name, which is unique in its project.</summary>
        public static string GetUniqueName(this IProjectVariant variant) => variant.DM_Description();
    }
}
