// Stand-in for the host BOM engine's Melnotro.BOM.Schema.IBomComponent: a row of the BOM.
using Melnotro.BOM.Catalog;

namespace Melnotro.BOM.Schema
{
    public interface IBomComponent
    {
        int Id { get; }

        int CatalogId { get; }

        IBomCatalogItem CatalogItem { get; }

        /// <summary>The original of an alternate, else null.</summary>
        IBomComponent Parent { get; }

        int Quantity { get; }

        BomParameterList.Lookup<int> QuantityForVariant { get; }

        BomParameterList Parameters { get; }
    }
}
