// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Catalog.IActiveBomCatalogItem: a catalog item with sourcing.
using Melnotro.BOM.Catalog;

namespace Melnotro.ActiveBOM.Catalog
{
    public interface IActiveBomCatalogItem : IBomCatalogItem
    {
    }
}
