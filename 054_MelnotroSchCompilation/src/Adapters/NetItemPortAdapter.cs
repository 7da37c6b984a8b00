using System;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using RT_SchDataModel;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A port of a compiled sheet instance, as a net item; the sheet entry of the parent sheet
    /// symbol that it joins is its link object.
    /// </summary>
    public class NetItemPortAdapter : NetItemAdapter, IPort
    {
        private NetItemSheetEntryAdapter linkedSheetEntry;

        public NetItemPortAdapter(Layer3Id id, HierarchyPath hierarchyPath, PortInfo info,
            Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider, Func<BaseObjectInfo, string> idProvider, Port port)
            : base(id, hierarchyPath, info, ownerDocumentProvider, idProvider)
        {
            Port = port;
        }

        public Port Port { get; }

        internal override IDMObjectType ObjectType() => IDMObjectType.ePort;

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.PORTOBJECT;

        public override ISchDataObject GetSourceObject() => Port.SchData;

        public void SetLinkedSheetEntry(NetItemSheetEntryAdapter sheetEntry)
        {
            linkedSheetEntry = sheetEntry;
        }

        /// <summary>A port wired at either end takes the sub-net index of that wire, an unconnected one its own.</summary>
        public override Layer2Id GetObjectIdForNetIndex()
        {
            foreach (var pin in new[] { Port.GetPin1(), Port.GetPin2() })
            {
                if (pin != null && pin.HasConnection() && OwnerDocument?.Schematic.GetConnectionLink(pin.GetConnectionId()) is ConnectionLink link)
                {
                    return link.Id;
                }
            }

            return Port.Id;
        }

        public override string DM_PortName() => DM_Id();

        public override INetItem DM_LinkObject() => linkedSheetEntry;

        public override bool DM_IsInferredFromHarness() => UDMUtils.IsInferredFromHarness((ObjectInfo)Info);
    }
}
