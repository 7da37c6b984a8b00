using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project.Interfaces;

namespace Melnotro.Sch.Core.Extensions
{
    public static class ProjectDataExtensions
    {
        /// <summary>
        /// If found, returns unique id of the document <paramref name="documentFullPath"/> from  <see cref="ProjectData"/> <paramref name="project"/> (corresponding to <see cref="IProjectContainer"/> from <see cref="SchematicData"/>)
        /// If not found, return <value>string.Empty</value>
        /// </summary>
        public static string GetDocumentUniqueIdFromProject(this ProjectData project, string documentFullPath)
        {
            // Returns an empty string both when the owner is not a project container and when the
            // path is not registered.
            return project.Owner is IProjectContainer projectContainer && projectContainer.ProjectOptions.DocumentsOptions.TryGet(documentFullPath, out var documentOptions)
                ? documentOptions.DocumentUniqueId
                : string.Empty;
        }
    }
}
