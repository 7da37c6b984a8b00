/*
 * Reads the "ExternalNetName" parameter of each pin of a signal, as given by GetPins(true). Pins
 * where it is missing or empty are skipped. Every pin whose value differs from the signal's full
 * name raises its own violation.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets;

public class UnsynchronizedSchAndExternalNetNamesCheck : ProjectViolationCheck
{
    public UnsynchronizedSchAndExternalNetNamesCheck() : base(TErrorKind.eUnsynchronizedSchAndExternalNetNamesError)
    {
    }

    public override void VisitSignal(Melnotro.Sch.SignalCreator.Model.SignalInfo signal)
    {
        var pins = signal.GetPins(true);
        foreach (var pin in pins)
        {
            var externalNetName = pin.Value.GetParameter("ExternalNetName");
            if (string.IsNullOrEmpty(externalNetName?.Value))
                continue;

            // string.Equals(string) is ordinal and case-sensitive here, so "gnd" against the full
            // name "GND" is reported.
            if (externalNetName.Value.Equals(signal.FullNameInfo.FullName))
                continue;

            AddViolation(new UnsynchronizedSchAndExternalNetNames(TErrorKind.eUnsynchronizedSchAndExternalNetNamesError, pin, signal), SuppressionProvider.GetNoErcsCollectiveInfo(signal));
        }
    }
}
