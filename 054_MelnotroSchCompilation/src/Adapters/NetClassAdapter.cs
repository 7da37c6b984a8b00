using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>A net class of the flattened document: the nets a ClassName parameter, a bus, a sheet or a component groups.</summary>
    public class NetClassAdapter : ObjectClassAdapter, INetClass
    {
        public NetClassAdapter(Layer3Id id, string name, DocumentFlattenedAdapter ownerDocument)
            : base(id, name, ownerDocument)
        {
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eNetClass;

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.eWS_NET;

        public override string DM_LongDescriptorString() => $"Net Class [{base.DM_LongDescriptorString()}]";

        public void AddNet(NetAdapter net, string netName)
        {
            AddMember(net, netName);
        }
    }
}
