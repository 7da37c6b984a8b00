/*
 * Lets ECO treat a net as having exactly the child items in the IDMObjectsList given at
 * construction, while its remaining state comes from the NetAdapter it was built from under a new
 * Layer3Id. Item and pin indexers, their counts, the non-pin count, the count by electrical type
 * and the comparison validity check all read the override list. RemovedItems and
 * OwnerDocument.Project are still inherited and are passed to the validity check.
 */
using RT_Workspace;
using Rt_Schematic;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Compilation.Adapters.ECOCopies
{
    // ----------------------------------------------------------------------------
    //   Summary:
    //      NetAdapterECOCopy - is used within ECO for a copy of NetAdapter,
    //          which was "filled" with its children (pins and other items).
    // ----------------------------------------------------------------------------
    public class NetAdapterECOCopy : NetAdapter, INetECOCopy
    {
        // ------------------------------------------------------------------------
        //   Summary:
        //      Constructor of NetAdapterECOCopy
        // ------------------------------------------------------------------------
        public NetAdapterECOCopy(Layer3Id id,
            NetAdapter net, IDMObjectsList overrideItems) : base(id, net)
        {
            // Kept by reference, so the counts and indexers are recomputed from the current list
            // content on every call.
            this.overrideItems = overrideItems;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      IsValidForComparision
        // ------------------------------------------------------------------------
        public override bool IsValidForComparision()
        {
            // NetAdapterUtils judges comparability from the override items plus the base net's
            // removed items and project, so the base net's own children play no part.
            return NetAdapterUtils.IsValidForComparision(this, overrideItems, RemovedItems, OwnerDocument.Project);
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_AllNetItems
        // ------------------------------------------------------------------------
        public override INetItem DM_AllNetItems(int argIndex)
        {
            // Any item, pin or not, is read from the override list as a NetItemAdapter; valid
            // indices stay below DM_AllNetItemCount().
            return overrideItems.Get<NetItemAdapter>(argIndex);
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_Pins
        // ------------------------------------------------------------------------
        public override INetItem DM_Pins(int argIndex)
        {
            // Passing ePin restricts the lookup to pins, matching DM_PinCount, which counts the
            // same type.
            return overrideItems.Get<NetItemAdapter>(argIndex, IDMObjectType.ePin);
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_AllNetItemCount
        // ------------------------------------------------------------------------
        public override int DM_AllNetItemCount()
        {
            return overrideItems.Count();
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_PinCount
        // ------------------------------------------------------------------------
        public override int DM_PinCount()
        {
            return overrideItems.Count(IDMObjectType.ePin);
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_CountOfNonPinItems
        // ------------------------------------------------------------------------
        public override int DM_CountOfNonPinItems()
        {
            // Total items minus pins: for example, 4 items with 1 pin give 3 non-pin items, and an
            // empty list gives 0.
            return overrideItems.Count() - overrideItems.Count(IDMObjectType.ePin);
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_CountOfElectricalType
        // ------------------------------------------------------------------------
        public override int DM_CountOfElectricalType(TPinElectrical argElectric)
        {
            // Delegates the electrical-type count to NetAdapterUtils over the override list.
            return NetAdapterUtils.GetCountOfElectricalType(argElectric, overrideItems);
        }

        private readonly IDMObjectsList overrideItems;
    }
}
