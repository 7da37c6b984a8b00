using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.Classes.Utils;
using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Server
{
    /// <summary>
    /// Stores all IServerDocument instances with the same parent IDXPProject.
    /// </summary>
    public class MultiDocumentSameProjectContainer : IDisposable
    {
        /// <summary>
        /// Holds the documents.
        /// </summary>
        private Dictionary<IServerDocument, object> documents = new Dictionary<IServerDocument, object>();

        /// <summary>
        /// Returns all documents.
        /// </summary>
        public IEnumerable<IServerDocument> Documents => this.documents.Keys.Cast<IServerDocument>();

        /// <summary>
        /// Adds <paramref name="document"/>.
        /// </summary>
        /// <param name="document">Document to added.</param>
        public void AddDocument(IServerDocument document)
        {
            // Adding the same document twice does nothing, so each document is held once and
            // released once on dispose.
            if (!this.documents.ContainsKey(document))
            {
                // The values are never used. The dictionary acts as a set keyed by document.
                this.documents.Add(document, null);
            }
        }

        /// <summary>
        /// Removes <paramref name="document"/>.
        /// </summary>
        /// <param name="document">Document to removed.</param>
        public void RemoveDocument(IServerDocument document)
        {
            // The document is released whether or not it is contained. Remove on an absent key
            // does nothing.
            ComObjectReleaser.ReleaseComObject(document);
            this.documents.Remove(document);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~MultiDocumentSameProjectContainer()
        {
            // Runs with disposing false only when Dispose was never called. Documents still held
            // are then released from the finalizer.
            this.Dispose(false);
        }

        /// <summary>
        /// Checks if <paramref name="document"/> is contained.
        /// </summary>
        /// <param name="document">Document to check.</param>
        /// <returns>True if <paramref name="document"/> is contained, false otherwise.</returns>
        public bool ContainsDocument(IServerDocument document)
        {
            return this.documents.ContainsKey(document);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.Dispose(true);
            // Dispose(true) has already released every document, so the finalizer must not release
            // them again.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases any unmanaged or managed objects.
        /// </summary>
        /// <param name="disposing">True if disposing, false otherwise.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Every held document is released for both values of disposing.
            foreach (KeyValuePair<IServerDocument, object> kvp in this.documents)
            {
                ComObjectReleaser.ReleaseComObject(kvp.Key);
            }
        }
    }
}
