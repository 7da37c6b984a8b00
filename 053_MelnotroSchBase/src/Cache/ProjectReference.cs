/*
 * Keeps, per project file path, the project's document relation and three document getter
 * callbacks, each in its own concurrent dictionary so registration and lookups may run on several
 * threads. Registering overwrites and unregistering removes silently, and a null path is stored
 * under the same key as an empty one. Relations and getters are registered and removed separately,
 * so removing one leaves the other in place. FindProject searches the relations for the project
 * holding a document, and GetPhysicalDocument forwards to the physical getter registered for a
 * project.
 */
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
        /// <summary>
        /// Ordinal ignore-case: "C:\Work\Board.PrjPcb" and "c:\work\board.prjpcb" are one entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, IProjectDocumentsRelation> projects =
            new ConcurrentDictionary<string, IProjectDocumentsRelation>(StringComparer.OrdinalIgnoreCase);

        public void RegisterProject(string projectFilePath, IProjectDocumentsRelation documents)
        {
            // The indexer adds or replaces, so a second registration of a path drops the first
            // relation.
            projects[projectFilePath ?? string.Empty] = documents;
        }

        public void UnregisterProject(string projectFilePath)
        {
            // Removing a path that was never registered does nothing.
            projects.TryRemove(projectFilePath ?? string.Empty, out _);
        }

        /// <summary>
        /// One getter per project; registering again replaces it.
        /// </summary>
        private readonly ConcurrentDictionary<string, Func<string, object>> logicalGetters =
            new ConcurrentDictionary<string, Func<string, object>>(StringComparer.OrdinalIgnoreCase);

        private readonly ConcurrentDictionary<string, Func<string, object>> logicalByUniqueIdGetters =
            new ConcurrentDictionary<string, Func<string, object>>(StringComparer.OrdinalIgnoreCase);

        private readonly ConcurrentDictionary<string, Func<string, string, object>> physicalGetters =
            new ConcurrentDictionary<string, Func<string, string, object>>(StringComparer.OrdinalIgnoreCase);

        public void RegisterDocumentLogicalGetter(string projectFilePath, Func<string, object> getter)
        {
            logicalGetters[projectFilePath ?? string.Empty] = getter;
        }

        public void RegisterDocumentLogicalByUniqueIdGetter(string projectFilePath, Func<string, object> getter)
        {
            logicalByUniqueIdGetters[projectFilePath ?? string.Empty] = getter;
        }

        public void RegisterDocumentPhysicalGetter(string projectFilePath, Func<string, string, object> getter)
        {
            physicalGetters[projectFilePath ?? string.Empty] = getter;
        }

        /// <summary>
        /// Removes only the getters; the relation stays until UnregisterProject is called.
        /// </summary>
        public void UnregisterDocumentsProvider(string projectFilePath)
        {
            logicalGetters.TryRemove(projectFilePath ?? string.Empty, out _);
            logicalByUniqueIdGetters.TryRemove(projectFilePath ?? string.Empty, out _);
            physicalGetters.TryRemove(projectFilePath ?? string.Empty, out _);
        }

        public object GetPhysicalDocument(string projectFilePath, string documentPath, string physicalRoomName)
        {
            // With no physical getter for the project the result is null, and the getter itself is
            // not called.
            return physicalGetters.TryGetValue(projectFilePath ?? string.Empty, out var getter) ? getter(documentPath, physicalRoomName) : null;
        }

        public string FindProject(string documentPath)
        {
            // Enumerating a ConcurrentDictionary does not throw while others write to it, but the
            // order is unspecified, so if two projects hold the same document either key may be
            // returned.
            foreach (var project in projects)
            {
                // Null relations are skipped rather than dereferenced.
                if (project.Value != null && project.Value.ContainsByPath(documentPath))
                {
                    return project.Key;
                }
            }

            // No project holding the document gives string.Empty, not null.
            return string.Empty;
        }
    }
}
