/*
 * Represents one entry of a harness connector as a net item, reporting its electrical type, names
 * and descriptors to the compiled design. The electrical type is fixed when the object is built.
 * The owning connector is attached afterwards through SetOwnerHarnessConnector. Until that call,
 * the sheet symbol and parent designator and file name are null, and the descriptors are built
 * without a parent name.
 */
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Utils;
using RT_Workspace;
using System;
using Rt_Schematic;
using static RT_Workspace.Consts;
using CSchConsts = Melnotro.Sch.Compilation.Consts;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class NetItemHarnessEntryAdapter : NetItemAdapter
    {
        private readonly HarnessEntry harnessEntry;
        private readonly TPinElectrical inputOutputType;
        /// <summary>
        /// Null until SetOwnerHarnessConnector is called.
        /// </summary>
        private HarnessConnectorAdapter ownerHarnessConnector;

        public NetItemHarnessEntryAdapter(Layer3Id id, HierarchyPath hierarchyPath, ObjectInfo info,
            Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider, Func<BaseObjectInfo, string> idProvider,
            HarnessEntry harnessEntry, TPinElectrical inputOutputType)
            : base(id, hierarchyPath, info, ownerDocumentProvider, idProvider)
        {
            this.harnessEntry = harnessEntry;
            this.inputOutputType = inputOutputType;
        }

        internal override IDMObjectType ObjectType()
        {
            return IDMObjectType.eHarnessEntry;
        }

        public void SetOwnerHarnessConnector(HarnessConnectorAdapter ownerHarnessConnector)
        {
            this.ownerHarnessConnector = ownerHarnessConnector;
        }

        #region INetHarnessEntry

        public override string DM_LongDescriptorString()
        {
            return AdaptersUtils.ObjectsDescriptorsUtils.GetHarnessEntryDescriptor(DM_IsInferredObject(), DM_ParentSheetSymbolName(), DM_Id());
        }

        public override string DM_ShortDescriptorString()
        {
            // String concatenation treats a null parent name as empty, so an unattached entry with
            // id "X" gives "-X".
            return DM_ParentSheetSymbolName() + "-" + DM_Id();
        }

        public override string DM_ObjectKindString()
        {
            return "Harness Entry";
        }

        public override int DM_ImageIndex()
        {
            return 149;
        }

        public override TWorkspaceObjectId DM_ObjectKind()
        {
            return TWorkspaceObjectId.eHarnessEntry;
        }

        public override RT_SchDataModel.ISchDataObject GetSourceObject()
        {
            return harnessEntry.SchData;
        }

        public override INet DM_OwnerNetPhysical()
        {
            // A harness entry reports no physical net.
            return null;
        }

        public override string DM_ParentID()
        {
            // Wraps the owning harness's type in braces, so a harness type "H" gives "{H}".
            return "{" + harnessEntry.OwnerObject.GetHarnessType() + "}";
        }

        public override TPinElectrical DM_Electric()
        {
            // Returns the same stored type as DM_Electrical.
            return inputOutputType;
        }

        public override string DM_NetName()
        {
            return Info.GlobalSignal.FullNameInfo.Name;
        }

        public override string DM_FlattenedNetName()
        {
            var signalType = Info.GlobalSignal.GetSignalType();
            // Bus signals get a fixed marker built from the two name parts with the less-than and
            // greater-than symbols between them, not a real flattened name.
            if (signalType == SignalType.eBusSignal)
            {
                return CSchConsts.InvalidFlattenedNetName_Part1 + RepeatValuesUtils.LessThanSymbol +
                       RepeatValuesUtils.GreaterThanSymbol + CSchConsts.InvalidFlattenedNetName_Part2;
            }

            return base.DM_FlattenedNetName();
        }

        public override TPinElectrical DM_Electrical()
        {
            return inputOutputType;
        }

        public override string DM_ElectricalString()
        {
            // Looks up the display text for the stored electrical type in the imported electrical
            // string table.
            return cElectricalStrings[inputOutputType];
        }

        public override ISheetSymbol DM_SheetSymbol()
        {
            return ownerHarnessConnector;
        }

        public override string DM_ParentSheetSymbolSheetName()
        {
            return ownerHarnessConnector?.DM_SheetSymbolFileName();
        }

        public override string DM_ParentSheetSymbolName()
        {
            return ownerHarnessConnector?.DM_PhysicalDesignator();
        }

        public override string DM_SheetName()
        {
            return harnessEntry.Designator;
        }
        #endregion
    }
}
