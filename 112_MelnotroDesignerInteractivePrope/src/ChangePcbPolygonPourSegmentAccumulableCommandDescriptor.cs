/*
 * Describes an accumulable change command for one polygon pour edge, keyed by the command name and
 * the wrapped edge's index.
 */
using System;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class ChangePcbPolygonPourSegmentAccumulableCommandDescriptor : BaseAccumulableCommandDescriptor
    {
        /// <summary>
        /// Each instance passes a fresh random GUID string to the base.
        /// </summary>
        public ChangePcbPolygonPourSegmentAccumulableCommandDescriptor(PcbPolyEdgeInterfaceWrapper wrapper)
            : base(Guid.NewGuid().ToString())
        {
            Wrapper = wrapper;
        }

        public PcbPolyEdgeInterfaceWrapper Wrapper { get; }

        protected override string GetKey()
        {
            return CommandName + Wrapper.Index;
        }
    }
}
