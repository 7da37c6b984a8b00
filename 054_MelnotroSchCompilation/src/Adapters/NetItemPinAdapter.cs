using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Utils;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using RT_SchDataModel;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A pin of a compiled part instance, as a net item of the net it sits on.
    /// </summary>
    public class NetItemPinAdapter : NetItemAdapter, IDDMPin
    {
        private readonly TPinElectrical electrical;

        public NetItemPinAdapter(Layer3Id id, HierarchyPath hierarchyPath, PinInfo pin,
            Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider, Func<BaseObjectInfo, string> idProvider,
            PartAdapter ownerPart, TPinElectrical electrical)
            : base(id, hierarchyPath, pin, ownerDocumentProvider, idProvider)
        {
            OwnerPart = ownerPart;
            this.electrical = electrical;
        }

        protected NetItemPinAdapter(Layer3Id id, NetItemPinAdapter pin)
            : base(id, pin)
        {
            OwnerPart = pin.OwnerPart;
            electrical = pin.electrical;
            IsDuplicate = pin.IsDuplicate;
        }

        public PinInfo Pin => (PinInfo)Info;

        public PartAdapter OwnerPart { get; }

        /// <summary>Set on a pin that another sub-part of the same component already brings to the same net.</summary>
        public bool IsDuplicate { get; set; }

        internal override IDMObjectType ObjectType() => IDMObjectType.ePin;

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.eWS_PIN;

        public override ISchDataObject GetSourceObject() => Pin.Value.SchData;

        /// <summary>A connected pin takes the sub-net index of its wire, an unconnected one its own.</summary>
        public override Layer2Id GetObjectIdForNetIndex()
        {
            var pin = Pin.Value;
            if (pin.HasConnection() && OwnerDocument?.Schematic.GetConnectionLink(pin.GetConnectionId()) is ConnectionLink link)
            {
                return link.Id;
            }

            return pin.Id;
        }

        /// <summary>"U1-4": the part's designator and the pin's.</summary>
        public override string DM_ShortDescriptorString() => DM_FullPinName();

        public override string DM_PrimaryCrossProbeString() => DM_FullPinName();

        public override TPinElectrical DM_Electric() => electrical;

        public override TPinElectrical DM_Electrical() => electrical;

        public override string DM_ElectricalString() => Consts.cElectricalStrings[electrical];

        public override IPart DM_Part() => OwnerPart;

        public override int DM_PartID() => OwnerPart.DM_PartID();

        public override int DM_OwnerPartID() => Pin.Value.SchData.GetOwnerPartId();

        public override byte DM_DisplayMode() => Pin.Value.SchData.GetOwnerPartDisplayMode();

        public override string DM_PinName() => Pin.Value.Name;

        public override string DM_PinNumber() => Pin.Value.Designator;

        public override string DM_PinNameNoPartId() => Pin.Value.Name;

        public override string DM_FullPinName() => DM_PhysicalPartDesignator() + "-" + DM_PinNumber();

        public override bool DM_IsHidden() => Pin.Value.IsHidden();

        public override string DM_LogicalPartDesignator() => OwnerPart.DM_LogicalDesignator();

        public override string DM_FullLogicalPartDesignator() => OwnerPart.DM_FullLogicalDesignator();

        public override string DM_PhysicalPartDesignator() => OwnerPart.DM_PhysicalDesignator();

        public override string DM_FullPhysicalPartDesignator() => OwnerPart.DM_FullPhysicalDesignator();

        public override string DM_PartUniqueId() => OwnerPart.DM_UniqueId();

        public override string DM_ComponentUniqueId() => Pin.PartUniqueId;

        public override string DM_Footprint() => OwnerPart.DM_Footprint();

        public override string DM_PinSwapId() => Pin.Value.SchData.GetSwapIdPin();

        public override string DM_PairSwapId() => Pin.Value.SchData.GetSwapIdPair();

        public override string DM_PartPinSwapId() => Pin.Value.SchData.GetSwapIdPartAndPartPin();

        public override int DM_PinPackageLength() => Pin.Value.SchData.GetPinPackageLength();

        public override double DM_PinPropagationDelay() => Pin.Value.SchData.GetPropagationDelay();

        /// <summary>Whether the pin is one of the pads named in the footprint's pin map (or, without a map, the pad of its own number).</summary>
        public override bool DM_MatchesPadName(string padName)
        {
            return GetMappedPinDesignators("PCBLIB").Contains(padName, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The model pins (for the "PCBLIB" model type: the footprint pads) that the part's
        /// current model of that type maps this pin to; a pin the map leaves out maps to itself.
        /// </summary>
        public IEnumerable<string> GetMappedPinDesignators(string modelType)
        {
            var pinDesignator = Pin.Value.Designator;
            var componentData = OwnerPart.PartInfo.Part.SchData;
            var implementation = Layer1Utils.GetObjects<ISchDataImplementation>(componentData.Count(), i => componentData.GetAt(i))
                .FirstOrDefault(impl => impl.GetIsCurrent() && string.Equals(impl.GetModelType(), modelType, StringComparison.OrdinalIgnoreCase));
            var definer = (implementation?.GetMap() as SchDataImplementationMap)?.GetMapDefiners()
                .FirstOrDefault(mapDefiner => string.Equals(mapDefiner.GetDesignatorInterface(), pinDesignator, StringComparison.OrdinalIgnoreCase));
            if (definer == null)
            {
                return new[] { pinDesignator };
            }

            var designators = definer.GetDesignatorImplementation();
            return Enumerable.Range(0, designators.GetCount()).Select(designators.GetValue).ToList();
        }
    }
}
