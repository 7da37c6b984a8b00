// Stand-in for the host BOM engine's Melnotro.BOM.Repository.BomRepository: the BOM source of a project or document.
using System.Collections.Generic;
using RT_Workspace;

namespace Melnotro.BOM.Repository
{
    public class BomRepository : IBomRepository
    {
        public BomRepository(IProject project, IDocument pcbDocument)
        {
            Project = project;
            PcbDocument = pcbDocument;
        }

        public BomRepository(IDocument document, IDocument pcbDocument)
        {
            Document = document;
            PcbDocument = pcbDocument;
        }

        public IProject Project { get; }

        public IDocument Document { get; }

        public IDocument PcbDocument { get; }

        public IList<string> Variants { get; } = new List<string>();

        public IDocumentRevisions DocumentRevisions { get; } = Interop.HostObject.Create<IDocumentRevisions>();

        public string ProjectFullPath => Project?.DM_ProjectFullPath() ?? Document?.DM_FullPath();
    }
}
