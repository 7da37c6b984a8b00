/*
 * Serves as a shared base for checks that flag harness items attached to a plain connection of one
 * type. A subclass passes in the ConnectionType to look for and builds the violation through
 * CreateViolation. Ports and unmasked sheet entries are considered only when they carry a harness
 * type and are not bus labels, while a harness connector is judged by its output. The connection
 * type is read from the Connection object behind each pin's connection id.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations;
using Melnotro.Sch.Validation.Violations.Nets;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets
{
  public abstract class HarnessItemOnNetCheck : SchematicViolationCheck
  {
    /// <summary>
    /// This is the connection type whose presence makes a harness item a violation. It is set once
    /// per subclass instance.
    /// </summary>
    private readonly ConnectionType connectionType;

    protected HarnessItemOnNetCheck(TErrorKind[] errorKinds, ConnectionType connectionType) : base(errorKinds)
    {
      this.connectionType = connectionType;
    }

    public override void Visit(Port port)
    {
      if (string.IsNullOrEmpty(port.GetHarnessType()) || port.Signals.Value.IsBusSignalsLabel())
      {
        return;
      }

      var pinType1 = GetConnectionType(port.GetPin1());
      var pinType2 = GetConnectionType(port.GetPin2());
      // A single matching end is enough, and the port is reported once even if both ends match.
      if (pinType1 == connectionType || pinType2 == connectionType)
      {
        AddViolation(CreateViolation(port), Suppression.GetNoErcsCollectiveInfo(port));
      }
    }

    public override void Visit(SheetSymbol sheetSymbol)
    {
      foreach (var sheetEntry in sheetSymbol.GetSheetEntries())
      {
        if (Schematic.IsMasked(sheetEntry))
        {
          continue;
        }

        if (!string.IsNullOrEmpty(sheetEntry.GetHarnessType()) && !sheetEntry.Signals.Value.IsBusSignalsLabel())
        {
          if (GetConnectionType(sheetEntry) == connectionType)
          {
            AddViolation(CreateViolation(sheetEntry), Suppression.GetNoErcsCollectiveInfo(sheetEntry));
          }
        }
      }
    }

    public override void Visit(HarnessConnector harnessConnector)
    {
      var harnessConnectorOutput = harnessConnector.GetHarnessConnectorOutput();
      if (GetConnectionType(harnessConnectorOutput) == connectionType)
      {
        // The violation points at the connector output, but suppression is looked up on the
        // harness connector itself.
        AddViolation(CreateViolation(harnessConnectorOutput), Suppression.GetNoErcsCollectiveInfo(harnessConnector));
      }
    }

    private ConnectionType GetConnectionType(PinBase pin)
    {
      var connection = Schematic.GetObject<Connection>(pin.GetConnectionId());
      // When the id resolves to no Connection, eNoObject is returned, which differs from the eBus
      // and eNet values the shown subclasses pass in.
      return connection?.GetConnectionType() ?? ConnectionType.eNoObject;
    }

    protected abstract BaseViolation CreateViolation(CoreObject obj);
  }
}
