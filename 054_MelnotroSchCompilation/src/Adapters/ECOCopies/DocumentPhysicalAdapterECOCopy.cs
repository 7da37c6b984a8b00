/*
 * Presents a physical document to ECO with its net and component collections swapped for lists
 * given at construction. The base is created from the supplied DocumentPhysicalAdapter under a new
 * Layer3Id, and the component and net indexers and counts serve the override lists instead of the
 * base data. DM_GetDocumentForECO returns the copy, which keeps ECO code on these lists; members
 * not overridden here behave as in DocumentPhysicalAdapter.
 */
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;
using System.Collections.Generic;

namespace Melnotro.Sch.Compilation.Adapters.ECOCopies
{
    // ----------------------------------------------------------------------------
    //   Summary:
    //      DocumentPhysicalAdapterECOCopy
    // ----------------------------------------------------------------------------
    public class DocumentPhysicalAdapterECOCopy : DocumentPhysicalAdapter, IDocumentECOCopy
    {
        // ------------------------------------------------------------------------
        //   Summary:
        //      Constructor of DocumentPhysicalAdapterECOCopy
        // ------------------------------------------------------------------------
        public DocumentPhysicalAdapterECOCopy(Layer3Id id, DocumentPhysicalAdapter documentPhysical,
            IReadOnlyList<NetAdapter> overrideNets, IReadOnlyList<ComponentAdapter> overrideComponents)
            : base(id, documentPhysical)
        {
            // Stored without copying, so indexers and counts always read the same list object that
            // the caller passed in.
            this.overrideNets = overrideNets;
            this.overrideComponents = overrideComponents;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_Components
        // ------------------------------------------------------------------------
        public override IComponent DM_Components(int argIndex)
        {
            // The index is into the override components: with two entries, only 0 and 1 are
            // accepted.
            return overrideComponents[argIndex];
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_Nets
        // ------------------------------------------------------------------------
        public override INet DM_Nets(int argIndex)
        {
            // Net lookup by index uses the override list and must stay below DM_NetCount().
            return overrideNets[argIndex];
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_ComponentCount
        // ------------------------------------------------------------------------
        public override int DM_ComponentCount()
        {
            return overrideComponents.Count;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_NetCount
        // ------------------------------------------------------------------------
        public override int DM_NetCount()
        {
            return overrideNets.Count;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_GetDocumentForECO
        // ------------------------------------------------------------------------
        public override IDocument DM_GetDocumentForECO()
        {
            // Returning the copy itself rather than the wrapped document makes ECO see the
            // overridden nets and components.
            return this;
        }

        private readonly IReadOnlyList<NetAdapter> overrideNets;
        private readonly IReadOnlyList<ComponentAdapter> overrideComponents;
    }
}
