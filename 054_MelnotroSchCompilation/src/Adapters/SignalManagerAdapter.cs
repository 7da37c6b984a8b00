/*
 * Exposes a compiled document's nets as the signals of a signal manager. It holds no list of its
 * own, so the count and index always follow the owner document's DM_NetCount and DM_Nets.
 */
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>The signal manager of a compiled sheet: the signals (nets) of the sheet.</summary>
    public class SignalManagerAdapter : BaseAdapter, ISignalManager
    {
        private readonly DocumentAdapter ownerDocument;

        public SignalManagerAdapter(Layer3Id id, DocumentAdapter ownerDocument)
            : base(id)
        {
            this.ownerDocument = ownerDocument;
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eSignalManager;

        /// <summary>
        /// Named after the owner document's file name, e.g. "Signal Manager of a.sch".
        /// </summary>
        public override string DM_LongDescriptorString() => "Signal Manager of " + ownerDocument.DM_FileName();

        public override IDocument DM_OwnerDocument() => ownerDocument;

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.socNet;

        public int DM_SignalCount() => ownerDocument.DM_NetCount();

        public INet DM_Signals(int index) => ownerDocument.DM_Nets(index);
    }
}
