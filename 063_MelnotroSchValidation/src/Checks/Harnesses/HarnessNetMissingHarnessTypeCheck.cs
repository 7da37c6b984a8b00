/*
 * For harness signals whose context carries a null or empty harness type, raises one violation
 * listing the signal's connection links, ports and sheet entries. Other object kinds are left out
 * of the list, and signals with other context types are skipped.
 */
using System.Collections.Generic;

using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Harnesses;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Harnesses;

public class HarnessNetMissingHarnessTypeCheck : ProjectViolationCheck
{
    public HarnessNetMissingHarnessTypeCheck()
        : base(TErrorKind.HarnessNetMissingHarnessType)
    {
    }

    public override void VisitHarnessSignal(SignalInfo signal)
    {
        // Matches a HarnessSignalContext whose HarnessType is null or has zero length; a non-empty
        // type or any other context type returns early.
        if (signal.Context is not HarnessSignalContext { HarnessType: var harnessType and not { Length: > 0 } })
        {
            return;
        }

        List<CoreObject> connectionCrossrefs = [];
        foreach (var obj in signal.Objects)
        {
            switch (obj.Value)
            {
                case ConnectionLink connectionLink:
                    connectionCrossrefs.Add(connectionLink);
                    break;
                case Port port:
                    connectionCrossrefs.Add(port);
                    break;
                case SheetEntry sheetEntry:
                    connectionCrossrefs.Add(sheetEntry);
                    break;
            }    
        }

        // The violation is raised even when no connection objects were collected, in which case
        // its list is empty.
        AddViolation(new HarnessNetMissingHarnessType(TErrorKind.HarnessNetMissingHarnessType, connectionCrossrefs), SuppressionProvider.GetNoErcsCollectiveInfo(signal));
    }
}
