namespace GalroZo.Source_Code.InfoReader
{
    using System.Collections.Generic;

    using EDP;

    /// <summary>
    /// Reads one document of a project: the BOM is the document's, under its document id.
    /// </summary>
    class DocumentInfoReader : IInfoReader
    {
        private readonly IDocument _document;
        private readonly IProject _project;

        public DocumentInfoReader(IDocument document, IProject project)
        {
            _document = document;
            _project = project;
        }

        public string GetSourceId() => _document.DM_DocumentID();

        public string GetName() => _document.DM_FileName();

        public string GetFilePath() => _document.DM_FullPath();

        public string GetConfigurationName() => null;

        public IEnumerable<IDocument> GetDocuments() => new[] { _document };

        public IProject GetProject() => _project;
    }
}
