using System;
using System.Collections.Generic;
using System.IO;
using SDKImporter.Common;

namespace SDKImporter.KiCad
{
    /// <summary>
    /// The documents taken into one import, and the host project they are added to.
    /// </summary>
    public class Project
    {
        public string Name { get; set; }

        /// <summary>
        /// The folder the imported documents are written to.
        /// </summary>
        public string OutputDir { get; set; }

        public List<Document> Documents { get; } = new List<Document>();

        public RT_Workspace.IProject WSMProject { get; set; }

        public void AddDocument(Document document)
        {
            Documents.Add(document);
        }

        public Document FindDocumentByPath(string path)
        {
            string fullPath = Path.GetFullPath(path);
            return Documents.Find(d => string.Equals(Path.GetFullPath(d.SrcFileName), fullPath, StringComparison.OrdinalIgnoreCase));
        }

        public Document FindDocument(string dstFileName, Type type)
        {
            return Documents.Find(d => type.IsInstanceOfType(d) && string.Equals(d.DstFileName, dstFileName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
