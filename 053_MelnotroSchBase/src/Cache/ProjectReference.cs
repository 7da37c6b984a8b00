using System;
using System.Collections.Concurrent;

namespace Melnotro.Sch.Base.Cache
{
    /// <summary>
    /// The registry instance that the data model's container hands out as IProjectReference.
    /// Project paths compare ignoring case; registering a path again replaces its documents.
    /// </summary>
    public class ProjectReference : IProjectReference
    {
        private readonly ConcurrentDictionary<string, IProjectDocumentsRelation> projects =
            new ConcurrentDictionary<string, IProjectDocumentsRelation>(StringComparer.OrdinalIgnoreCase);

        public void RegisterProject(string projectFilePath, IProjectDocumentsRelation documents)
        {
            projects[projectFilePath ?? string.Empty] = documents;
        }

        public void UnregisterProject(string projectFilePath)
        {
            projects.TryRemove(projectFilePath ?? string.Empty, out _);
        }

        public string FindProject(string documentPath)
        {
            foreach (var project in projects)
            {
                if (project.Value != null && project.Value.ContainsByPath(documentPath))
                {
                    return project.Key;
                }
            }

            return string.Empty;
        }
    }
}
