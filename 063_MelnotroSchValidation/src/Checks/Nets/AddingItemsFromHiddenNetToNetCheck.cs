/*
 * Reports hidden pins whose hidden net name has been merged into a visible global net, at most
 * once per name. Each part's pins are scanned, and any that are not HiddenPin instances are
 * ignored.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets
{
  public class AddingItemsFromHiddenNetToNetCheck : ProjectViolationCheck
  {
    /// <summary>
    /// Holds the hidden net names already reported, compared case-insensitively. It is never
    /// cleared here, so "VCC" and "vcc" on different parts produce a single violation.
    /// </summary>
    private readonly HashSet<string> reportedNets = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    public AddingItemsFromHiddenNetToNetCheck() : base(new[] { TErrorKind.IllegalHiddenNetName })
    {
    }

    public override void Visit(IPartInfo partInfo)
    {
      foreach (var pin in partInfo.GetPins())
      {
        if (pin.Value is HiddenPin hiddenPin)
        {
          var signalInfo = pin.GlobalSignal;
          // Skips the pin when it has no global signal (the null case) or when that signal is
          // itself hidden. Only hidden pins that land on a visible net go on.
          if (signalInfo?.IsHidden != false)
          {
            continue;
          }

          var hiddenNetName = hiddenPin.GetHiddenNetName();
          // An empty hidden net name is never reported. HashSet.Add returns false for a name
          // already seen, which removes duplicates across all parts.
          if (hiddenNetName.Length != 0 && reportedNets.Add(hiddenNetName))
          {
            AddViolation(new AddingItemsFromHiddenNetToNet(TErrorKind.IllegalHiddenNetName, hiddenPin, signalInfo),
              NoErcsCollectiveInfo.Empty);
          }
        }
      }
    }
  }
}
