using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Core.Design
{
    /// <summary>
    /// The positions of the project's documents in the project, by full path ignoring case. It is
    /// never changed: each change makes a new order with a new <see cref="Id"/>, so a changed
    /// order is seen by comparing ids.
    /// </summary>
    public class ProjectDocumentsOrder
    {
        private readonly Dictionary<string, int> positionsMap;

        public ProjectDocumentsOrder(IReadOnlyDictionary<string, int> positionsMap)
        {
            this.positionsMap = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in positionsMap)
            {
                this.positionsMap[pair.Key] = pair.Value;
            }
        }

        public Guid Id { get; } = Guid.NewGuid();

        public IReadOnlyDictionary<string, int> PositionsMap => positionsMap;

        public static ProjectDocumentsOrder CreateEmpty()
        {
            return new ProjectDocumentsOrder(new Dictionary<string, int>());
        }

        /// <summary>
        /// The renamed document keeps its position; a path not in the order leaves it as it is.
        /// </summary>
        public ProjectDocumentsOrder RenameProjectDocument(string oldDocumentFullPath, string newDocumentFullPath)
        {
            if (!positionsMap.TryGetValue(oldDocumentFullPath, out int position))
            {
                return this;
            }

            var newPositionsMap = new Dictionary<string, int>(positionsMap, StringComparer.OrdinalIgnoreCase);
            newPositionsMap.Remove(oldDocumentFullPath);
            newPositionsMap[newDocumentFullPath] = position;
            return new ProjectDocumentsOrder(newPositionsMap);
        }
    }
}
