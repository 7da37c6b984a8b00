using System;
using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// One line of a bus (for example D3 of D[0..7]) as a net.
    /// </summary>
    public class SubNetAdapter : NetAdapter
    {
        private readonly SubSignalContext signalContext;
        private readonly Func<Layer3Id, SignalInfo, NetAdapter> netsProvider;

        public SubNetAdapter(Layer3Id id, SignalInfo signal, Func<SignalInfo, DocumentBaseAdapter> ownerDocumentProvider,
            SubSignalContext signalContext, Func<Layer3Id, SignalInfo, NetAdapter> netsProvider)
            : base(id, signal, ownerDocumentProvider)
        {
            this.signalContext = signalContext;
            this.netsProvider = netsProvider;
        }

        protected SubSignalContext SignalContext => signalContext;

        protected SubNetAdapter(Layer3Id id, SubNetAdapter net)
            : base(id, net)
        {
            signalContext = net.signalContext;
            netsProvider = net.netsProvider;
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eSubNet;

        /// <summary>The bus section this line belongs to, or null for a line of no section.</summary>
        public NetAdapter GetBusSection() => signalContext.WideSignalId.Equals(Layer3Id.Empty) ? null : netsProvider(signalContext.WideSignalId, Signal);

        public override int DM_BusIndex() => signalContext.Index;
    }
}
