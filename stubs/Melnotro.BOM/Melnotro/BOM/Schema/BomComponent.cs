// Stand-in for the host BOM engine's Melnotro.BOM.Schema.BomComponent: a row holding its parameters.
using Melnotro.BOM.Catalog;

namespace Melnotro.BOM.Schema
{
    public class BomComponent : IBomComponent
    {
        private static int lastId;
        private readonly int quantity;

        public BomComponent(IBomSchema schema, IBomCatalogItem catalogItem, int quantity, IBomComponent parent)
        {
            Id = System.Threading.Interlocked.Increment(ref lastId);
            Schema = schema;
            CatalogItem = catalogItem;
            this.quantity = quantity;
            Parent = parent;
            // A variant's quantity is its "Quantity@Variant" parameter; without one the row is fitted as in the base list.
            QuantityForVariant = new BomParameterList.Lookup<int>(variant =>
                !string.IsNullOrEmpty(variant) && Parameters.TryGet(ParameterName.QuantityForVariant(variant), out var p)
                    ? int.Parse(p.StrValue) : Quantity);
        }

        public int Id { get; }

        public int CatalogId => CatalogItem?.Id ?? 0;

        public IBomCatalogItem CatalogItem { get; }

        public IBomSchema Schema { get; }

        public IBomComponent Parent { get; protected set; }

        /// <summary>The "Quantity" parameter where there is one, else the quantity given.</summary>
        public int Quantity => Parameters.TryGet("Quantity", out var p) ? int.Parse(p.StrValue) : quantity;

        public BomParameterList.Lookup<int> QuantityForVariant { get; }

        public BomParameterList Parameters { get; } = new BomParameterList();
    }
}
