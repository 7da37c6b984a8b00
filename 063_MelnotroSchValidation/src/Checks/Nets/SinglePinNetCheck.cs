/*
 * Reports a signal with exactly one pin, as counted by GetPins(false), when the signal also has a
 * connection link or any non-pin object. A lone pin with nothing else passes. The violation
 * carries the signal's full name, its single pin and the first non-null link, which may be null.
 */
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Utils;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets;

public class SinglePinNetCheck : ProjectViolationCheck
{
    public SinglePinNetCheck() : base(TErrorKind.eNetHasOnlyOnePin)
    {
    }

    public override void VisitSignal(SignalInfo signal)
    {
        if (signal.GetPins(false).Count == 1)
        {
            var link = ProjectViolationCheck.GetObjects<ConnectionLink>(signal.Objects).FirstOrDefault(co => co != null);
            if (link != null || signal.GetCountOfNonPinObjects() != 0)
                AddViolation(new SinglePinNet(TErrorKind.eNetHasOnlyOnePin, signal.FullNameInfo.FullName, signal.GetPins(false).First(), link), SuppressionProvider.GetNoErcsCollectiveInfo(signal));
        }
    }
}
