/*
 * Keeps one DocumentOptions per document path, and every lookup, removal and get-or-add matches
 * paths regardless of case. The given dictionary is copied into a new case-insensitive one, so
 * later changes to the caller's dictionary don't reach this store. Keys that differ only in case
 * make the copy throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Data.Project.Interfaces;

namespace Melnotro.Sch.Data.Project.Project
{
    /// <summary>
    /// The document options of a project, by document full path, ignoring case.
    /// </summary>
    public class DocumentsOptions : IDocumentsOptions
    {
        private readonly Dictionary<string, DocumentOptions> documentsOptions;

        public DocumentsOptions()
            : this(new Dictionary<string, DocumentOptions>(StringComparer.OrdinalIgnoreCase))
        {
        }

        public DocumentsOptions(Dictionary<string, DocumentOptions> documentsOptions)
        {
            this.documentsOptions = new Dictionary<string, DocumentOptions>(documentsOptions, StringComparer.OrdinalIgnoreCase);
        }

        public IReadOnlyCollection<IDocumentOptions> GetAll()
        {
            // Returns a new list each call, so later adds and removes don't change a list already
            // handed out.
            return documentsOptions.Values.ToList<IDocumentOptions>();
        }

        public bool TryGet(string documentFullPath, out IDocumentOptions documentOptions)
        {
            // A null path makes the dictionary throw ArgumentNullException, as it does in
            // Contains, Remove and GetOrAdd.
            var found = documentsOptions.TryGetValue(documentFullPath, out var options);
            documentOptions = options;
            return found;
        }

        public IDocumentOptions GetOrDefault(string documentFullPath)
        {
            return TryGet(documentFullPath, out var documentOptions) ? documentOptions : null;
        }

        public bool Contains(string documentFullPath)
        {
            return documentsOptions.ContainsKey(documentFullPath);
        }

        public bool Remove(string documentFullPath)
        {
            return documentsOptions.Remove(documentFullPath);
        }

        /// <summary>
        /// The options of the document, added with default values when it has none yet.
        /// </summary>
        public DocumentOptions GetOrAdd(string documentFullPath)
        {
            if (!documentsOptions.TryGetValue(documentFullPath, out var options))
            {
                // The entry keeps the path as first given; later calls with other casing return
                // this same object.
                options = new DocumentOptions { DocumentFullPath = documentFullPath };
                documentsOptions.Add(documentFullPath, options);
            }

            return options;
        }
    }
}
