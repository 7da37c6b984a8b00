/*
 * Holds one document's comparison result: its base and compared paths and ids, the root object
 * difference tree, and the output files produced for it. SetDifferences stores the root and
 * rebuilds a handle lookup by walking the tree recursively. GetChangesKind, GetDrawingChangesKind
 * and DifferenceCount therefore reflect only the most recently set tree. A handle that is missing
 * from the lookup reports NotChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Report;

namespace Melnotro.Comparison.Contracts.Implementation
{
    public class DocumentChanges : IDocumentChanges
    {
        private readonly List<Tuple<FileFormat, string>> outputs = new List<Tuple<FileFormat, string>>();

        /// <summary>
        /// Handle-to-difference lookup. The first difference seen for a handle wins, and
        /// differences with an empty handle are never indexed.
        /// </summary>
        private readonly Dictionary<string, ObjectDifference> index = new Dictionary<string, ObjectDifference>();

        public DocumentChanges(string baseDocumentPath, string documentPath, string documentKind, string baseDocumentId,
            string documentId)
        {
            BaseDocumentPath = baseDocumentPath;
            BaseDocumentId = baseDocumentId;
            DocumentPath = documentPath;
            DocumentKind = documentKind;
            DocumentId = documentId;
        }

        public string BaseDocumentPath { get; }
        public string BaseDocumentId { get; }
        public string DocumentPath { get; }
        public string DocumentKind { get; }
        public string DocumentId { get; }
        public ObjectDifference Differences { get; private set; }

        public void SetDifferences(ObjectDifference differences)
        {
            Differences = differences;
            // Clearing first keeps handles from a previously set tree out of the lookup; a null
            // argument leaves it empty.
            index.Clear();
            if (differences != null)
                AddToIndex(differences);
        }

        private void AddToIndex(ObjectDifference difference)
        {
            if (!string.IsNullOrEmpty(difference.Handle) && !index.ContainsKey(difference.Handle))
                index.Add(difference.Handle, difference);

            // Only collection property differences are descended. Object differences held by an
            // ObjectPropertyDifference are not reached by this walk.
            foreach (var collection in difference.PropertyDifferences.OfType<CollectionPropertyDifference>())
            foreach (var item in collection.Items)
                AddToIndex(item);
        }

        public ChangesKind GetChangesKind(string objectHandle)
        {
            ObjectDifference difference;
            // Null, empty or unknown handles all fall back to NotChanged instead of throwing.
            return string.IsNullOrEmpty(objectHandle) || !index.TryGetValue(objectHandle, out difference)
                ? ChangesKind.NotChanged
                : difference.ChangesKind;
        }

        public ChangesKind GetDrawingChangesKind(string objectHandle)
        {
            return GetChangesKind(objectHandle);
        }

        /// <summary>
        /// Counts distinct indexed handles, not every difference node in the tree.
        /// </summary>
        public int DifferenceCount => index.Count;

        public IEnumerable<Tuple<FileFormat, string>> Outputs => outputs;

        public void AddOutputFile(FileFormat format, string fileName)
        {
            outputs.Add(Tuple.Create(format, fileName));
        }
    }
}
