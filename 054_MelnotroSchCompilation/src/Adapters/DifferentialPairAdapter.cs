using Melnotro.Edp.Interfaces.WorkspaceManager;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A compiled differential pair: the positive and negative nets (for example CLK_P and CLK_N)
    /// that a differential pair directive joins under one name.
    /// </summary>
    public class DifferentialPairAdapter : ObjectClassAdapter, IDifferentialPair
    {
        private NetAdapter positiveNet;
        private NetAdapter negativeNet;

        public DifferentialPairAdapter(Layer3Id id, string name, DocumentBaseAdapter ownerDocument, DifferentialPairInfo info)
            : base(id, name, ownerDocument)
        {
            Info = info;
        }

        public DifferentialPairInfo Info { get; }

        internal override IDMObjectType ObjectType() => IDMObjectType.eDifferentialPair;

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.socDPair;

        public override string DM_LongDescriptorString() => "Differential Pair " + Name;

        /// <summary>
        /// Adds one of the pair's nets. A net without a suffix takes the free side, the positive
        /// one first, as <see cref="DifferentialPairInfo"/> placed it.
        /// </summary>
        public void AddNet(NetAdapter net, string netName, TDiffPairNetType type)
        {
            if (type == TDiffPairNetType.Negative || (type == TDiffPairNetType.None && positiveNet != null))
            {
                negativeNet = net;
            }
            else
            {
                positiveNet = net;
            }

            AddMember(net, netName);
        }

        public INet DM_PositiveNet() => positiveNet;

        public INet DM_NegativeNet() => negativeNet;
    }
}
