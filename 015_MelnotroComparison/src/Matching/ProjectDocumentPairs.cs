/*
 * Pairs documents for comparison: a set document pair takes precedence, otherwise the two
 * projects' documents are matched by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Comparison.Helpers;
using RT_Workspace;

namespace Melnotro.Comparison.Matching
{
    internal class ProjectDocumentPairs
    {
        public IProject BaseProject { get; set; }
        public IProject Project { get; set; }


        public IDocument BaseDocument { get; set; }
        public IDocument Document { get; set; }

        public readonly List<DocumentPair> Documents = new List<DocumentPair>();

        public void BuildDocumentList()
        {
            // Clearing first makes a repeated build replace the list rather than extend it.
            Documents.Clear();

            if (BaseDocument != null && Document != null)
            {
                Documents.Add(new DocumentPair(BaseDocument, Document));
                return;
            }

            if (BaseProject == null || Project == null)
            {
                throw new Exception("Either projects or documents must be set");
            }

            // ToDictionary throws if the base project has two documents with the same id.
            var baseDocuments = BaseProject.GetDocuments().ToDictionary(d => d.GetId(), d => d);

            foreach (var document in Project.GetDocuments())
            {
                var id = document.GetId();
                var baseDocument = baseDocuments.TryGetValue(id, out var v) ? v : null;
                // Removing matched ids leaves only base documents missing from the current
                // project, added last with a null current side; new documents get a null base.
                baseDocuments.Remove(id);
                Documents.Add(new DocumentPair(baseDocument, document));
            }

            foreach (var pair in baseDocuments)
            {
                Documents.Add(new DocumentPair(pair.Value, null));
            }
        }
    }
}
