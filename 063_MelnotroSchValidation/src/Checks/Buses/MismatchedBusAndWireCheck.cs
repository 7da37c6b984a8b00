/*
 * Reports naming objects whose bus-ness disagrees with the link they sit on: a bus-style name on a
 * wire link, or a non-bus name on a bus link. Visit takes a net or bus link and walks its active
 * net labels and connected pins. Sheet and harness entries go to Check as themselves, while pins
 * owned by cross-sheet connectors, ports or power objects go as their owners. Check receives each
 * object with the link type and decides whether to add a violation, suppressed by the link's
 * no-ERC info.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Utils;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Buses;

using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Buses
{
    public class MismatchedBusAndWireCheck : SchematicViolationCheck
    {
        public MismatchedBusAndWireCheck() : base(new[] { TErrorKind.TYPE_TEST_BUS_WIRE_TYPE_MISMATCH })
        {
        }

        public override void Visit(ConnectionLink connectionLink)
        {
            ConnectionType connectionsType = connectionLink.GetConnectionsType();
            // Only net and bus links are judged; any other connection type returns with no
            // violation.
            if (connectionsType != ConnectionType.eNet && connectionsType != ConnectionType.eBus)
            {
                return;
            }

            foreach (NetLabel netLabel in connectionLink.GetNetLabelsActive(Schematic))
            {
                Check(netLabel.Signals.Value, netLabel, connectionsType, connectionLink);
            }

            foreach (PinBase connectedPin in connectionLink.GetConnectedPinsActive(Schematic))
            {
                switch (connectedPin)
                {
                    // Sheet and harness entries are reported as the entry itself, not as the sheet
                    // symbol or harness that owns it.
                    case SheetEntry _:
                    case HarnessEntry _:
                        Check(connectedPin.Signals.Value, connectedPin, connectionsType, connectionLink);
                        break;
                    default:
                        // Any other pin counts only through its owner, and an owner outside the
                        // three listed types is skipped.
                        switch (connectedPin.OwnerObject)
                        {
                            case CrossSheetConnector _:
                            case Port _:
                            case PowerObject _:
                                Check(
                                    connectedPin.Signals.Value,
                                    connectedPin.OwnerObject,
                                    connectionsType,
                                    connectionLink);
                                break;
                            default:
                                break;
                        }
                        break;
                }
            }
        }

        private void Check<T>(
            BusSignals busSignals,
            T coreObject,
            ConnectionType connectionsType,
            ConnectionLink connectionLink) where T : CoreObject, IConnectionItem
        {
            // Of the four cases, two raise a violation: a bus label on a net link, or a non-bus
            // name on a bus link. A bus label on a bus link and a plain name on a net link both
            // pass.
            if (busSignals.IsBusSignalsLabel())
            {
                if (connectionsType == ConnectionType.eNet)
                {
                    AddViolation(
                        new MismatchedBusAndWire<T>(
                            TErrorKind.TYPE_TEST_BUS_WIRE_TYPE_MISMATCH,
                            coreObject,
                            connectionsType),
                        Suppression.GetNoErcsCollectiveInfo(connectionLink));
                }
            }
            else if (connectionsType == ConnectionType.eBus)
            {
                // Here a name that is not a bus label sits on a bus link; both branches record the
                // link type in the violation.
                AddViolation(
                    new MismatchedBusAndWire<T>(
                        TErrorKind.TYPE_TEST_BUS_WIRE_TYPE_MISMATCH,
                        coreObject,
                        connectionsType),
                    Suppression.GetNoErcsCollectiveInfo(connectionLink));
            }
        }
    }
}
