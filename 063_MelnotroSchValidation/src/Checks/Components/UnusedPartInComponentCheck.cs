/*
 * Reports multi-part components that leave some of their part slots unfilled. Alternate parts and
 * anything that is not a MultiPartInfo are ignored. Check lists every slot number for which
 * IsSlotEmpty holds and raises one violation covering all placed sub-parts.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Components;

namespace Melnotro.Sch.Validation.Checks.Components
{
    public class UnusedPartInComponentCheck : ProjectViolationCheck
    {
        public UnusedPartInComponentCheck()
            : base(RT_Workspace.TErrorKind.eUnusedSubPart)
        {

        }

        public override void Visit(IPartInfo partInfo)
        {
            if(partInfo.IsAlternatePart) return;
            var mpInfo = partInfo as MultiPartInfo;
            if (mpInfo != null)
                Check(mpInfo);
        }

        private void Check(MultiPartInfo multiPartInfo)
        {
            var subParts = multiPartInfo.GetSubParts() as IList<PartInfo>;
            int slotsCount = multiPartInfo.Part.GetPartsCount();
            // Stops when the sub-parts are not an IList<PartInfo> or already fill every slot.
            // Slots are numbered from 1. With 4 slots and sub-parts in 1 and 3, slots 2 and 4 are
            // listed if IsSlotEmpty holds for them.
            if (subParts == null || subParts.Count >= slotsCount) return;

            var unusedSlots = new List<int>();
            for (int slotNumber = 1; slotNumber <= slotsCount; slotNumber++)
            {
                if (multiPartInfo.IsSlotEmpty(slotNumber))
                {
                    unusedSlots.Add(slotNumber);
                }
            }

            var noErcInfo = GetNoErcInfoAll(subParts.Select(subPart => subPart.Part));
            AddViolation(new UnusedPartInComponent(RT_Workspace.TErrorKind.eUnusedSubPart, subParts, unusedSlots), noErcInfo);
        }
    }
}
