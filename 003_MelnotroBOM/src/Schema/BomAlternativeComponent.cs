/*
 * Builds a component that stands in for another catalog item while belonging to an existing
 * component. The constructor passes the alternative catalog item to the base, makes the original
 * component its Parent, and then copies selected parameters from the original. Six names are
 * fixed, and one quantity name is added for each repository variant.
 */
namespace Melnotro.BOM.Schema
{
    using System.Collections.Generic;
    using System.Linq;
    using Melnotro.BOM.Catalog;

    /// <summary>
    /// Alternative component of actual <see cref="IBomComponent"/>.
    /// </summary>
    internal sealed class BomAlternativeComponent : BomComponent
    {
        public BomAlternativeComponent(IBomSchema schema, IBomCatalogItem alternativeCatalogItem, IBomComponent originalComponent)
            : base(schema, alternativeCatalogItem, 0, null)
        {
            // A non-null Parent is the same test BomComparer.GetComponentsByVariant uses to treat
            // a component as an alternate.
            this.Parent = originalComponent;
            this.ImportParameters(originalComponent);
        }

        private void ImportParameters(IBomComponent originalComponent)
        {
            var paramNames = new List<string>
            {
                "Alternative Group Name",

                "Designator",
                "LogicalDesignator",

                "Index",
                "Quantity",

                "Status"
            };

            // Adds one name per repository variant, built by ParameterName.QuantityForVariant;
            // with two variants the list grows from six names to eight.
            paramNames.AddRange(this.Schema.Manager.Repository.Variants.Select(ParameterName.QuantityForVariant));
            this.ImportParameters(originalComponent, paramNames);
        }

        private void ImportParameters(IBomComponent originalComponent, IEnumerable<string> paramNames)
        {
            paramNames.ForEach(paramName =>
            {
                this.ImportParameter(originalComponent, paramName);
            });
        }

        private void ImportParameter(IBomComponent originalComponent, string paramName)
        {
            IBomParameter parameter;
            // A name the original lacks is skipped, so the alternative gets no entry for it rather
            // than an empty one.
            if (originalComponent.Parameters.TryGet(paramName, out parameter))
            {
                this.Parameters[paramName] = parameter;
            }
        }
    }
}
