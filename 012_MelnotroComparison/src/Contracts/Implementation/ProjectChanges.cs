/*
 * Collects per-document change results for a base project path and a compared project path.
 * Document changes are kept in the order they are added, with no deduplication, and enumerated as
 * stored.
 */
using System.Collections.Generic;

namespace Melnotro.Comparison.Contracts.Implementation
{
    public class ProjectChanges : IProjectChanges
    {
        private readonly List<IDocumentChanges> documents = new List<IDocumentChanges>();

        public ProjectChanges(string baseProjectPath, string projectPath)
        {
            BaseProjectPath = baseProjectPath;
            ProjectPath = projectPath;
        }

        public string BaseProjectPath { get; }
        public string ProjectPath { get; }
        public IEnumerable<IDocumentChanges> DocumentsChanges => documents;

        public void AddDocumentChanges(IDocumentChanges documentChanges)
        {
            documents.Add(documentChanges);
        }
    }
}
