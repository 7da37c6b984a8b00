/*
 * Presents an off-sheet connector of the compiled schematic as a net item. Its kind, source
 * schematic data and text come from the CrossSheetConnector passed in. Its id, hierarchy path and
 * owner lookup are handed to NetItemAdapter.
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
    /// <summary>An off-sheet connector of a compiled sheet instance, as a net item.</summary>
    public class NetItemCrossSheetAdapter : NetItemAdapter, ICrossSheet
    {
        public NetItemCrossSheetAdapter(Layer3Id id, HierarchyPath hierarchyPath, ObjectInfo info,
            Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider, Func<BaseObjectInfo, string> idProvider,
            CrossSheetConnector crossSheetConnector)
            : base(id, hierarchyPath, info, ownerDocumentProvider, idProvider)
        {
            CrossSheetConnector = crossSheetConnector;
        }

        public CrossSheetConnector CrossSheetConnector { get; }

        internal override IDMObjectType ObjectType() => IDMObjectType.eCrossSheet;

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.socCrossSheet;

        public override ISchDataObject GetSourceObject() => CrossSheetConnector.SchData;

        /// <summary>
        /// The id used when indexing the net comes from
        /// NetItemAdapterUtils.GetConnectionLinkIdOrOwn, given the connector's pin, its own id and
        /// its owner document.
        /// </summary>
        public override Layer2Id GetObjectIdForNetIndex() => NetItemAdapterUtils.GetConnectionLinkIdOrOwn(CrossSheetConnector.GetPin(), CrossSheetConnector.Id, OwnerDocument);

        public override string DM_CrossSheetText() => CrossSheetConnector.GetName();

        /// <summary>
        /// Info is cast back to the ObjectInfo the constructor received.
        /// </summary>
        public override bool DM_IsInferredFromHarness() => UDMUtils.IsInferredFromHarness((ObjectInfo)Info);
    }
}
