namespace GalroZo.Source_Code.InfoReader
{
    using System;
    using System.Collections.Generic;

    using EDP;

    /// <summary>
    /// Reads a whole project: the BOM is the project's, made from its top-level schematic sheets.
    /// </summary>
    class ProjectInfoReader : IInfoReader
    {
        private readonly IProject _project;

        public ProjectInfoReader(IProject project)
        {
            _project = project;
        }

        public string GetSourceId() => new MelnotroSerializerContext().GetSourceID(_project.DM_ProjectFileName(), _project.DM_ProjectFullPath());

        public string GetName() => _project.DM_ProjectFileName();

        public string GetFilePath() => _project.DM_ProjectFullPath();

        public string GetConfigurationName() => null;

        /// <summary>
        /// The schematic sheets with an indent below 2, as PropertiesExtractor takes them.
        /// </summary>
        public IEnumerable<IDocument> GetDocuments()
        {
            var documents = new List<IDocument>();
            int count = _project.DM_PhysicalDocumentCount();
            for (int i = 0; i < count; ++i)
            {
                IDocument document = _project.DM_PhysicalDocuments(i);
                if (document.DM_DocumentKind().Equals("SCH", StringComparison.InvariantCultureIgnoreCase) && document.DM_IndentLevel() < 2)
                    documents.Add(document);
            }
            return documents;
        }

        public IProject GetProject() => _project;
    }
}
