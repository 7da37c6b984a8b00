// Stand-in for the host BOM engine's Melnotro.SystemBOM.Repository.SystemBomRepository: the BOM source of a system BOM file.
using Melnotro.BOM.Repository;
using System.Collections.Generic;
using RT_Workspace;

namespace Melnotro.SystemBOM.Repository
{
    /// <summary>
    /// Keeps the given file name and document; the variant list starts empty, and a null document
    /// gives a null project path.
    /// </summary>
    public class SystemBomRepository : IBomRepository
    {
        public SystemBomRepository(string systemBomFileName, IDocument document)
        {
            SystemBomFileName = systemBomFileName;
            Document = document;
        }

        public string SystemBomFileName { get; }

        public IDocument Document { get; }

        public IList<string> Variants { get; } = new List<string>();

        public IDocumentRevisions DocumentRevisions { get; } = Interop.HostObject.Create<IDocumentRevisions>();

        public string ProjectFullPath => Document?.DM_FullPath();
    }
}
