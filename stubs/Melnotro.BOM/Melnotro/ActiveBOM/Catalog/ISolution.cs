// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Catalog.ISolution: a manufacturer part of a catalog item.
namespace Melnotro.ActiveBOM.Catalog
{
    public interface ISolution
    {
        string Manufacturer { get; }
        string Description { get; }
        string CiivaId { get; }
        string ManufacturerPartNo { get; }
        int Rank { get; }
        PartLifecycleStatus LifecycleStatusId { get; }
        string ProductPhotoUrl { get; }
        string ManufacturerPackaging { get; }
    }
}
