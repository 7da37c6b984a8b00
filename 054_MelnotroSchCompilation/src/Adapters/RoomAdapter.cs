/*
 * Room adapter whose rectangle is always (0,0)–(20000000,10000000) on the top layer. It has an
 * optional owning component class. The name and scope expression are set after construction, and a
 * PCB room handle can be attached later. That handle's state handle is passed through UDMUtils
 * when queried.
 */
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.SignalCreator.Model;
using RT_PCB;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class RoomAdapter : BaseAdapter, IDDMRoom
    {
        /// <summary>
        /// Both stay null until their setters are called.
        /// </summary>
        private string roomName;
        private string scope1Expression;

        private readonly ComponentClassAdapter ownerComponentClass;
        private readonly IDocument ownerDocument;
        private readonly TV6_Layer layer;
        private readonly int lx;
        private readonly int ly;
        private readonly int hx;
        private readonly int hy;
        private IPCB_Primitive pcbRoomHandle;

        public RoomAdapter(Layer3Id id, ComponentClassAdapter ownerComponentClass, IDocument ownerDocument) : base(id)
        {
            this.ownerComponentClass = ownerComponentClass;
            this.ownerDocument = ownerDocument;

            // The bounds and layer are fixed here, and the constructor takes no geometry.
            lx = 0;
            ly = 0;
            hx = 20000000;
            hy = 10000000;
            layer = TV6_Layer.eV6_TopLayer;
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eRoom;

        public void SetRoomName(string roomName) => this.roomName = roomName;
        public void SetScope1Expression(string expression) => this.scope1Expression = expression;

        public override string DM_LongDescriptorString()
        {
            // For example, name "R1" and expression "X" give "Room R1 (Scope=X) " followed by the
            // layer string. An empty name or expression drops its part along with its leading
            // space.
            string roomName = string.IsNullOrEmpty(this.roomName) ? string.Empty : " " + this.roomName;
            string expression = string.IsNullOrEmpty(scope1Expression) ? string.Empty : $" (Scope={scope1Expression})";
            return $"Room{roomName}{expression} " + Consts.cLayerStrings[layer];
        }
        public override IDocument DM_OwnerDocument() => ownerDocument;
        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.eRoom;

        public int DM_LX() => lx;
        public int DM_LY() => ly;
        public int DM_HX() => hx;
        public int DM_HY() => hy;

        public string DM_RoomName() => roomName;
        public string DM_Scope1Expression() => scope1Expression;
        public int DM_Layer() => (int)layer;
        /// <summary>
        /// The as cast stores null for an object that is not an IPCB_Primitive, so DM_PcbHandle
        /// then passes null to UDMUtils.
        /// </summary>
        public void DM_SetRoomPCBHandle(object argPCBRoomHandle) => pcbRoomHandle = argPCBRoomHandle as IPCB_Primitive;
        public override string DM_PcbHandle() => UDMUtils.GetValueToReturn(pcbRoomHandle?.GetState_Handle());
        public bool HasComponentClass() => ownerComponentClass != null;
        /// <summary>
        /// Returns null when the room has no owning component class.
        /// </summary>
        public string GetComponentClassId() => ownerComponentClass?.Name;
    }
}
