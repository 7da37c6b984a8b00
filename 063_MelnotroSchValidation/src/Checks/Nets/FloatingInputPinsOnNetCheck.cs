/*
 * Detects nets driven only by input pins, that is, nets with no power object where every
 * non-jumper pin is electrically an input. A net counts only when its pins are not all inferred
 * from alternate parts. When a wide signal is not itself reported, the check recurses into each of
 * its sub-signals by id through the compiled data.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets
{
  public class FloatingInputPinsOnNetCheck : ProjectViolationCheck
  {
    public FloatingInputPinsOnNetCheck() : base(new[] { TErrorKind.FloatingInputPins })
    {
    }

    public override void VisitSignal(SignalInfo signal)
    {
      var hasPower = GetObjects<PowerObject>(signal.Objects).Any();
      var pins = signal.GetPins(false);
      // All three conditions must hold before the pin types are inspected. A power object on the
      // net counts as a driver, an empty pin list has nothing to float, and pins that all come
      // from an alternate part are excluded.
      if (!hasPower && pins.Any() && !AllPinsAreInferredObjects(pins))
      {
        var inputPins = pins.Where(p => !UDMUtils.IsJumperPin(p)).ToList();
        // Jumper pins are dropped first. The net is reported only when every remaining pin is an
        // input: with four non-jumper pins of which four are inputs it is reported, and with three
        // inputs it is not.
        if (CountOfElectricalInputType(inputPins) == inputPins.Count)
        {
          AddViolation(new FloatingInputPinsOnNet(signal.FullNameInfo.FullName, inputPins, Schematics),
            SuppressionProvider.GetNoErcsCollectiveInfo(signal));
          // Once a signal is reported, its sub-signals are not visited, so a wide net and its
          // members are not reported together.
          return;
        }
      }

      // Reached when no violation was added. A wide signal's sub-signals are each put through the
      // same test.
      if (signal.GetSignalType() == SignalType.Wide && signal.Context is WideSignalContext context)
      {
        foreach (var id in context.SubSignalsIds)
        {
          this.VisitSignal(CompiledData.GetSignal(id));
        }
      }
    }

    private static bool AllPinsAreInferredObjects(IEnumerable<PinInfo> pins)
    {
      return pins.All(p => p.DoesItComeFromAlternatePart());
    }

    private static int CountOfElectricalInputType(IEnumerable<PinInfo> pins)
    {
      return pins.Count(p => p.Value.SchData.GetElectrical() == TPinElectrical.eElectricInput);
    }
  }
}
