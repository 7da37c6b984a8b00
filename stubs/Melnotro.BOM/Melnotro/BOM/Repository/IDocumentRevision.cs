// Stand-in for the host BOM engine's Melnotro.BOM.Repository.IDocumentRevision.
namespace Melnotro.BOM.Repository
{
    public interface IDocumentRevision
    {
        string Revision { get; }
    }
}
