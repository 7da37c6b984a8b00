/*
 * Flags a power object whose pin has no connection, or whose connection reaches no other pin and
 * no net label. A power object passes if its connection holds at least one pin with a different
 * id, or any net label. Otherwise the violation uses the power object's own suppression info.
 */
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets;

public class FloatingPowerObjectCheck : SchematicViolationCheck
{
    public FloatingPowerObjectCheck() : base(TErrorKind.eFloatingPowerObject)
    {
    }

    public override void Visit(PowerObject powerObject)
    {
        var powerPin = powerObject.GetPin();
        if (powerPin.HasConnection())
        {
            var connection = Schematic.GetConnectionLink(powerPin.GetConnectionId());
            var connectedPins = connection.GetConnectedPins(Schematic);
            if (connectedPins.Any(pin => pin.Id != powerPin.Id) || connection.GetNetLabelsIds(Schematic, false).Any())
                return;
        }

        AddViolation(new FloatingPowerObject(TErrorKind.eFloatingPowerObject, powerObject), Suppression.GetNoErcsCollectiveInfo(powerObject));
    }
}
