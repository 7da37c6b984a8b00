// Stand-in for the host BOM engine's Melnotro.SystemBOM.Repository.SystemBomRepository: the BOM source of a system BOM file.
using Melnotro.BOM.Repository;
using RT_Workspace;

namespace Melnotro.SystemBOM.Repository
{
    public class SystemBomRepository : IBomRepository
    {
        public SystemBomRepository(string systemBomFileName, IDocument document)
        {
            SystemBomFileName = systemBomFileName;
            Document = document;
        }

        public string SystemBomFileName { get; }

        public IDocument Document { get; }
    }
}
