/*
 * Reports harness signals whose attached harness-typed objects disagree on the harness type. For
 * each harness signal, objects implementing IHasHarnessType contribute their type only when their
 * harness entries path is non-null and empty, while connection links are always collected for the
 * violation. Types compare case-insensitively, and more than one distinct type raises a violation
 * with the types sorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Harnesses;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Harnesses;

public class MultipleHarnessTypesOnHarnessNetCheck : ProjectViolationCheck
{
    /// <summary>
    /// Reused across signals and cleared at the start of each visit, so one instance must not
    /// process two signals at once.
    /// </summary>
    private readonly HashSet<string> harnessTypes = new(StringComparer.OrdinalIgnoreCase);
    private readonly List<CoreObject> objectsList = new();

    public MultipleHarnessTypesOnHarnessNetCheck()
        : base(TErrorKind.MultipleHarnessTypesOnHarnessNet)
    {
    }

    public override void VisitHarnessSignal(SignalInfo signal)
    {
        if (signal.Context is not HarnessSignalContext)
        {
            return;
        }

        harnessTypes.Clear();
        objectsList.Clear();

        foreach (var objInfo in signal.Objects)
        {
            var obj = objInfo.Value;
            if (obj is null)
            {
                continue;
            }

            switch (obj)
            {
                case IHasHarnessType hasHarnessType:
                    var pathToBoundHarness = objInfo.HarnessEntriesPath;
                    // Only a non-null, empty path counts; a null or non-empty path leaves the
                    // object out of both the type set and the object list.
                    if (pathToBoundHarness is not null && pathToBoundHarness.IsEmpty())
                    {
                        objectsList.Add(objInfo.Value);
                        harnessTypes.Add(hasHarnessType.GetHarnessType());
                    }
                    // An object that is both IHasHarnessType and ConnectionLink takes this first
                    // case and never reaches the ConnectionLink branch.
                    continue;
                case ConnectionLink connectionLink:
                    objectsList.Add(connectionLink);
                    break;
            }
        }

        if (harnessTypes.Count > 1)
        {
            var sortedHarnessTypes = harnessTypes.ToArray();
            // Sorting gives a fixed order for the report; "Power" and "power" already collapsed
            // into one type in the set, while "Power" and "Data" sort to "Data", "Power".
            Array.Sort(sortedHarnessTypes);
            AddViolation(new MultipleHarnessTypesOnHarnessNet(TErrorKind.MultipleHarnessTypesOnHarnessNet, objectsList.ToArray(), sortedHarnessTypes), SuppressionProvider.GetNoErcsCollectiveInfo(signal));
        }
    }
}
