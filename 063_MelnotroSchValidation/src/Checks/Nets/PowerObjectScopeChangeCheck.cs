/*
 * Reports a wire net connection, or direct pin-to-pin contact, whose active pins include both a
 * port and a power object. The violation names the first port and the first power object found.
 * The check runs only when the compiled hierarchy mode is not eFMuniqueID. That flag is set by the
 * compiled-data visit, so it must come first; before it runs, the flag is false and nothing is
 * reported. The two lists are shared fields that are cleared for each connection.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets;

public class PowerObjectScopeChangeCheck : SchematicViolationCheck
{
    private bool isEnabled;

    private readonly List<Port> ports = new List<Port>();
    private readonly List<PowerObject> powers = new List<PowerObject>();

    public PowerObjectScopeChangeCheck() : base(TErrorKind.eMinorPowerObjectScopeChange)
    {
    }

    public override void Visit(CompiledData compiledData)
    {
        isEnabled = compiledData.HierarchyMode != TFlattenMode.eFMuniqueID;
    }

    public override void Visit(ConnectionLink connectionLink)
    {
        if (!isEnabled)
            return;

        // Ports and power objects join wire nets, or touch pin to pin, never buses or harnesses.
        if (connectionLink.Is(ConnectionType.eNet) || connectionLink.Is(ConnectionType.eNoObject))
            ProcessConnection(connectionLink);
    }

    private void ProcessConnection(ConnectionLink connectionLink)
    {
        ports.Clear();
        powers.Clear();

        foreach (var pin in connectionLink.GetConnectedPinsActive(Schematic))
        {
            var owner = pin.OwnerObject;
            if (owner is Port port)
                ports.Add(port);
            else if (owner is PowerObject power)
                powers.Add(power);
        }

        // A connection with any number of ports and power objects produces one violation.
        if (ports.Count == 0 || powers.Count == 0)
            return;

        AddViolation(new PowerObjectScopeChange(connectionLink, ports.First(), powers.First()), Suppression.GetNoErcsCollectiveInfo(connectionLink));
    }
}
