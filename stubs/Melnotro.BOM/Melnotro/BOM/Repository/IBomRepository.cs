// Stand-in for the host BOM engine's Melnotro.BOM.Repository.IBomRepository.
using System.Collections.Generic;

namespace Melnotro.BOM.Repository
{
    public interface IBomRepository
    {
        IList<string> Variants { get; }

        IDocumentRevisions DocumentRevisions { get; }

        string ProjectFullPath { get; }
    }
}
