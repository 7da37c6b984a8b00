/*
 * Describes an accumulable remove-segment command for a polygon pour edge: it holds the edge
 * wrapper and builds its key from the command name plus a caller-supplied operation key.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class RemovePcbPolygonPourSegmentAccumulableCommandDescriptor : BaseAccumulableCommandDescriptor
    {
        private readonly string operationKey;

        public RemovePcbPolygonPourSegmentAccumulableCommandDescriptor(string operationKey, PcbPolyEdgeInterfaceWrapper wrapper)
            : base("RemoveSegment")
        {
            Wrapper = wrapper;
            this.operationKey = operationKey;
        }

        public PcbPolyEdgeInterfaceWrapper Wrapper { get; }

        /// <summary>
        /// Two descriptors given the same operation key produce the same key, whatever wrapper each
        /// holds.
        /// </summary>
        protected override string GetKey()
        {
            return CommandName + operationKey;
        }
    }
}
