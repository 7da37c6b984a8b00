// Stand-in for the host BOM engine's Melnotro.BOM.Catalog.IBomCatalogItem: the library item behind a row.
namespace Melnotro.BOM.Catalog
{
    public interface IBomCatalogItem
    {
        int Id { get; }

        string UniqueId { get; }
    }
}
