/*
 * Models a bus section as a net whose sub-wires are the nets of its single lines. The sub-signal
 * ids come from the WideSignalContext. Each sub-wire net is obtained through netsProvider when it
 * is asked for, not stored.
 */
using System;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A bus section: the range of one bus label's lines (for example D[0..7]) as a net whose
    /// sub-wires are the single lines.
    /// </summary>
    public class WideNetAdapter : NetAdapter
    {
        private readonly WideSignalContext signalContext;
        private readonly Func<Layer3Id, SignalInfo, NetAdapter> netsProvider;

        public WideNetAdapter(Layer3Id id, SignalInfo signal, Func<SignalInfo, DocumentBaseAdapter> ownerDocumentProvider,
            WideSignalContext signalContext, Func<Layer3Id, SignalInfo, NetAdapter> netsProvider)
            : base(id, signal, ownerDocumentProvider)
        {
            this.signalContext = signalContext;
            this.netsProvider = netsProvider;
        }

        protected WideNetAdapter(Layer3Id id, WideNetAdapter net)
            : base(id, net)
        {
            // The copy shares the same context and provider, so it yields the same sub-wires.
            signalContext = net.signalContext;
            netsProvider = net.netsProvider;
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eSignal;

        public override string DM_LongDescriptorString() => "Bus Section " + DM_FullNetName();

        /// <summary>
        /// The provider receives the line's sub-signal id and this section's signal.
        /// </summary>
        public override INet DM_SubWires(int index) => netsProvider(signalContext.SubSignalsIds[index], Signal);

        public override int DM_SubWireCount() => signalContext.SubSignalsIds.Count;
    }
}
