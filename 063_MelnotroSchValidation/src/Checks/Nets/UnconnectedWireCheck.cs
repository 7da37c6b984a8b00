/*
 * Reports a connection link that reaches no active pin and no active net label, but whose active
 * junctions lie at two or more different locations.
 */
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets;

public class UnconnectedWireCheck : SchematicViolationCheck
{
    public UnconnectedWireCheck() : base(TErrorKind.eUnconnectedWire)
    {
    }

    public override void Visit(ConnectionLink connectionLink)
    {
        Check(connectionLink);
    }

    private void Check(ConnectionLink connectionLink)
    {
        bool isConnectedLastConnectionId = connectionLink.GetConnectedPinsActive(Schematic).Any();
        bool isConnectedLastNetLabelId = connectionLink.GetNetLabelsActive(Schematic, true).Any();

        // If the link connects to anything via pins or net labels we do not need to check if it actually has two different junctions
        if (!isConnectedLastConnectionId && !isConnectedLastNetLabelId && HasAtLeastTwoDifferentLocationJunctions(connectionLink))
        {
            var noErcs = Suppression.GetNoErcsCollectiveInfo(connectionLink);
            AddViolation(new UnconnectedWire(TErrorKind.eUnconnectedWire, connectionLink, Schematic), noErcs);
        }
    }

    /// <summary>
    /// Compares each junction only with the one before it. Any two differing locations force at
    /// least one neighbouring pair to differ, so that is enough. Example: locations (0,0), (0,0),
    /// (5,0) return true at the third junction. No junctions, one junction, or all junctions at one
    /// spot return false.
    /// </summary>
    private bool HasAtLeastTwoDifferentLocationJunctions(ConnectionLink connectionLink)
    {
        Junction? previousJunction = null;
        var junctions = connectionLink.GetJunctionsActive(Schematic);
        foreach (var junction in junctions)
        {
            if (previousJunction != null)
            {
                if (junction.Location != previousJunction.Location)
                    return true;
            }

            previousJunction = junction;
        }

        return false;
    }
}
