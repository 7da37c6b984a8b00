#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Utils;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.Compilation.Adapters.Collectors
{
    public partial class ComponentAdaptersCollector
    {
        /// <summary>
        /// Adds, through the given sub-part, the pins of the parts of a multi-part component that
        /// are not placed: the component's pins of the other part ids (in the sub-part's display
        /// mode). Such pins are on no net. Pins common to every part (part id 0) came with the
        /// placed parts already.
        /// </summary>
        private void AddUnusedPins(PartAdapter subPart, HashSet<int> includedParts, List<NetItemPinAdapter> pins,
            Func<Layer2Id, HierarchyPath, DocumentAdapter>? ownerDocumentProvider)
        {
            var partInfo = subPart.PartInfo;
            var part = partInfo.Part;
            var componentData = part.SchData;
            var partDesignator = pins.FirstOrDefault()?.Pin.PartDesignator ?? partInfo.FullDesignatorInfo.ComponentPhysicalDesignator;
            foreach (var pinData in Layer1Utils.GetObjects<ISchDataPin>(componentData.Count(), componentData.GetAt))
            {
                var ownerPartId = pinData.GetOwnerPartId();
                if (ownerPartId == 0 || includedParts.Contains(ownerPartId) || pinData.GetOwnerPartDisplayMode() != part.DisplayMode)
                {
                    continue;
                }

                var pin = new Pin(new Layer2Id(pinData.GetUniqueId()));
                pin.SetSchData(pinData);
                pin.SetOwner(part);
                var pinInfo = new PinInfo(Layer3Id.Create(), pin, partInfo.HierarchyPath, partDesignator, part.GetUniqueId(), pin.Name);
                pins.Add(new NetItemPinAdapter(pinInfo.Id, pinInfo.HierarchyPath, pinInfo, ownerDocumentProvider ?? documentsProvider,
                    NetItemsIdsProvider.GetIdWithMultiChannelPart, subPart, pinData.GetElectrical()));
            }
        }
    }
}
