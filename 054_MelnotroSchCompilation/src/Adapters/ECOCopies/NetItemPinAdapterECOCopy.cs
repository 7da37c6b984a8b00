using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Compilation.Adapters.ECOCopies
{
    // ----------------------------------------------------------------------------
    //   Summary:
    //      NetItemPinAdapterECOCopy - is used for cases where we need to add
    //      something to the Pin id - for example for ports we must add "_12"
    // ----------------------------------------------------------------------------
    public class NetItemPinAdapterECOCopy : NetItemPinAdapter
    {
        // ------------------------------------------------------------------------
        //   Summary:
        //      Constructor of NetItemPinAdapterECOCopy
        // ------------------------------------------------------------------------
        public NetItemPinAdapterECOCopy(Layer3Id id,
            NetItemPinAdapter netItemPin, string mappedId) : base(id, netItemPin)
        {
            // This id replaces the wrapped pin's id wherever DM_Id is used, for example in
            // comparison.
            this.mappedId = mappedId;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      DM_Id
        // ------------------------------------------------------------------------
        public override string DM_Id()
        {
            return mappedId;
        }

        private readonly string mappedId;
    }
}
