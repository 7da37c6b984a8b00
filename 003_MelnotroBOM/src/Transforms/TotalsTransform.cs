/*
 * Writes summary values into a schema's Totals and returns the same schema. TotalQuantity is the
 * sum of Quantity over non-alternate components and is overwritten on every run. TotalRows counts
 * all components, alternates included, and is written only when the key is absent. If the
 * manager's options include document parameters, the revision number for the project path is also
 * stored when a revision is found.
 */
namespace Melnotro.BOM.Transforms
{
    using System.Linq;
    using Melnotro.BOM.Schema;

    public class TotalsTransform : IBomSchemaTransform
    {
        public static IBomSchemaTransform Default
        {
            get { return new TotalsTransform(); }
        }

        protected TotalsTransform()
        {
        }

        public IBomSchema TransformSchema(IBomSchema schema)
        {
            this.UpdateTotals(schema);

            return schema;
        }

        protected virtual void UpdateTotals(IBomSchema schema)
        {
            var manager = schema.Manager;

            // Quantity to be used in Summary
            var totalQuantity = schema.Components
                .Where(c => !c.IsAlternate())
                .Sum(c => c.Quantity);
            schema.Totals.Set("TotalQuantity", totalQuantity, BomParameterSource.BomCalculation, null);
            // An existing TotalRows value is kept, whereas TotalQuantity is always overwritten.
            if (!schema.Totals.Contains("TotalRows"))
            {
                schema.Totals.Set("TotalRows", schema.Components.Count, BomParameterSource.BomCalculation, null);
            }

            // Check if the file has been submitted to Version Control to include its revision information
            if (manager.Options.IncludeDocumentParameters)
            {
                var revision = manager.Repository.DocumentRevisions.GetRevision(manager.Repository.ProjectFullPath);
                // Without a revision, no revision entry is written, and one already in Totals is
                // not removed.
                if (revision != null)
                {
                    schema.Totals.Set("VersionControl_ProjFolderRevNumber", revision.Revision, BomParameterSource.BomCalculation, null);
                }
            }
        }
    }
}
