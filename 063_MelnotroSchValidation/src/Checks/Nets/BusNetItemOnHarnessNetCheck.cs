/*
 * Flags bus-style labels (net labels, ports and unmasked sheet entries) whose connection resolves
 * to a SignalHarness. Each Visit overload gathers the object's signals and connection ids and
 * hands them to the shared Check.
 */
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets
{
  public class BusNetItemOnHarnessNetCheck : SchematicViolationCheck
  {
    public BusNetItemOnHarnessNetCheck() : base(new[] { TErrorKind.BusNetItemOnHarnessNet })
    {
    }

    public override void Visit(NetLabel netLabel)
    {
      // Only the label's first connection id is examined.
      Check(netLabel, netLabel.Signals.Value, netLabel.GetConnectionsIds().FirstOrDefault());
    }

    public override void Visit(Port port)
    {
      // Both port ends are checked independently, so a port whose two pins each touch a harness is
      // reported twice.
      Check(port, port.Signals.Value, port.GetPin1().GetConnectionId());
      Check(port, port.Signals.Value, port.GetPin2().GetConnectionId());
    }

    public override void Visit(SheetSymbol sheetSymbol)
    {
      foreach (var sheetEntry in sheetSymbol.GetSheetEntries())
      {
        if (Schematic.IsMasked(sheetEntry))
        {
          continue;
        }

        Check(sheetEntry, sheetEntry.Signals.Value, sheetEntry.GetConnectionId());
      }
    }

    private void Check(CoreObject obj, BusSignals signals, Layer2Id connectionId)
    {
      // Returns early unless the signals form a bus label and the connection id resolves to a
      // SignalHarness object.
      if (!signals.IsBusSignalsLabel() || Schematic.GetObject<SignalHarness>(connectionId) == null)
      {
        return;
      }

      AddViolation(new Violations.Nets.BusNetItemOnHarnessNet(TErrorKind.BusNetItemOnHarnessNet, obj),
        Suppression.GetNoErcsCollectiveInfo(obj));
    }
  }
}
