/*
 * Adds system parameters in place to every component of a schema and returns the same schema. Each
 * component gets its id, its catalog id, its catalog item's unique id and a parent id, which is
 * the parent's id for an alternate and empty otherwise. Only non-alternates get "#", a running
 * number starting at 1 in component order, so alternates never take a number.
 */
namespace Melnotro.BOM.Transforms
{
    using Melnotro.BOM.Schema;

    public sealed class SystemParametersTransform : IBomSchemaTransform
    {
        /// <summary>
        /// Each access builds a fresh instance; the private constructor leaves this property as the
        /// only way to obtain one.
        /// </summary>
        public static IBomSchemaTransform Default
        {
            get { return new SystemParametersTransform(); }
        }

        private SystemParametersTransform()
        {
        }

        public IBomSchema TransformSchema(IBomSchema schema)
        {
            this.AddSystemParameters(schema);

            return schema;
        }

        private void AddSystemParameters(IBomSchema schema)
        {
            var count = 0;
            foreach (var component in schema.Components)
            {
                component.Parameters.AddSystem("%ID%", component.Id.ToString());
                component.Parameters.AddSystem("%CATALOGID%", component.CatalogId.ToString());
                component.Parameters.AddSystem("%CATALOGITEMUNIQUEID%", component.CatalogItem.UniqueId);

                if (component.IsAlternate())
                {
                    component.Parameters.AddSystem("%PARENTID%", component.Parent.Id.ToString());
                }
                else
                {
                    component.Parameters.AddSystem("%PARENTID%", string.Empty);
                    // The pre-increment makes the first non-alternate 1; for example, components
                    // A, alt-of-A and B receive 1, nothing and 2.
                    component.Parameters.AddSystem("#", ++count);
                }
            }
        }
    }
}
