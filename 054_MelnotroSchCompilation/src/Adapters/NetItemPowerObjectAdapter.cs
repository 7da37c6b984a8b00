/*
 * Presents a power object of the compiled schematic as a net item. Its kind, source data, text and
 * net-index id come from the PowerObject passed in, and everything else from NetItemAdapter.
 */
using System;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using RT_SchDataModel;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>A power object (power port) of a compiled sheet instance, as a net item.</summary>
    public class NetItemPowerObjectAdapter : NetItemAdapter, IPowerObject
    {
        public NetItemPowerObjectAdapter(Layer3Id id, HierarchyPath hierarchyPath, ObjectInfo info,
            Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider, Func<BaseObjectInfo, string> idProvider,
            PowerObject powerObject)
            : base(id, hierarchyPath, info, ownerDocumentProvider, idProvider)
        {
            PowerObject = powerObject;
        }

        public PowerObject PowerObject { get; }

        internal override IDMObjectType ObjectType() => IDMObjectType.ePowerObject;

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.socPower;

        public override ISchDataObject GetSourceObject() => PowerObject.SchData;

        /// <summary>
        /// Uses the same net-index id rule as the off-sheet connector, built from the object's pin,
        /// its own id and its owner document.
        /// </summary>
        public override Layer2Id GetObjectIdForNetIndex() => NetItemAdapterUtils.GetConnectionLinkIdOrOwn(PowerObject.GetPin(), PowerObject.Id, OwnerDocument);

        /// <summary>
        /// Declared with new, so it hides the base member: a call through a NetItemAdapter
        /// reference does not reach this text.
        /// </summary>
        public new string DM_PowerText() => PowerObject.GetName();
    }
}
