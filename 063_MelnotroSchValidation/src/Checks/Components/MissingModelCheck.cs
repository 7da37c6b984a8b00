/*
 * Reports a missing-model violation for a component when none of its sub-parts is graphical,
 * mechanical or has a footprint model.
 */
using System.Linq;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Components;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Components
{
    public partial class MissingModelCheck : ProjectViolationCheck
    {
        public MissingModelCheck() : base(TErrorKind.eErrMissingModel)
        {
        }

        public override void Visit(IPartInfo partInfo)
        {
            // One qualifying sub-part clears the whole component, so the loop returns early; a
            // component with no sub-parts falls through to a violation.
            foreach (var subPartInfo in partInfo.GetSubParts())
            {
                var schData = subPartInfo.Part.SchData;
                if (schData.GetComponentKind().OneOf(TComponentKind.eComponentKind_Graphical, TComponentKind.eComponentKind_Mechanical) || HasFootprintModel(schData))
                {
                    return;
                }
            }

            // The violation highlights the part of every sub-part.
            var partsToHighlight = partInfo.GetSubParts().Select(info => info.Part);
            AddViolation(new MissingModel(TErrorKind.eErrMissingModel, partInfo), GetNoErcInfoAll(partsToHighlight));
        }
    }
}
