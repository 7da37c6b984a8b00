// Stand-in for the host BOM engine's Melnotro.BOM.Repository.IDocumentRevisions: version control revisions of documents.
namespace Melnotro.BOM.Repository
{
    public interface IDocumentRevisions
    {
        /// <summary>Null when the file is not under version control.</summary>
        IDocumentRevision GetRevision(string fileName);
    }
}
