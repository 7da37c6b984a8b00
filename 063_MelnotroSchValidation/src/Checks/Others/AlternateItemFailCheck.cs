/*
 * For each visited part, reports an alternate-items failure for every sub-part that is an
 * alternate part without a component definition. The no-ERC info of that sub-part's own part is
 * attached, so a matching no-ERC marker on it can suppress the report.
 */
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Others;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Others
{
    public class AlternateItemFailCheck : ProjectViolationCheck
    {
        public AlternateItemFailCheck() : base (new TErrorKind[] {TErrorKind.eErr_AlternateItemsFail}) { }

        public override void Visit(IPartInfo partInfo)
        {
            foreach (var part in partInfo.GetSubParts())
            {
                if (part is AlternatePartInfo alternatePartInfo && !alternatePartInfo.HasComponentDefinition)
                {
                    AddViolation(new AlternateItemFail(TErrorKind.eErr_AlternateItemsFail, alternatePartInfo), GetNoErcInfo(part.Part));
                }

            }

        }
    }
}
