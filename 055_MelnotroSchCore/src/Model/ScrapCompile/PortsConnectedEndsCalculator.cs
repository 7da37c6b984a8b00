/*
 * Works out which ends of a schematic port count as connected, returning None, Up, Down or Both.
 * Calculate maps the port's two pins to an upward and a downward end by orientation and looks up
 * each pin's connection link. It judges each end first by net rules, and then by bus and harness
 * rules for bus or harness ports or when no end matched. Links holding only empty connections are
 * judged through the helper, which inspects the net labels, pins and directive objects sitting
 * directly on the link.
 */
using System.Linq;
using Melnotro.Edp.Classes;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Core.Commands;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.Interfaces;
using Melnotro.Sch.Layer2Base.Design;
using SCHInterfaces;

namespace Melnotro.Sch.Core.Model.ScrapCompile
{
    public static class PortsConnectedEndsCalculator
    {
        public static Rt_Schematic.TPortConnectedEnd Calculate(Port port, SchematicData schematic)
        {
            if (schematic.IsMasked(port))
            {
                return Rt_Schematic.TPortConnectedEnd.None;
            }

            // A port counts as bus or harness when its signal text is a bus signals label or it
            // has a harness type defined; such ports skip the net pass below and go straight to
            // the bus pass.
            var isBusOrHarness = port.Signals.Value.IsBusSignalsLabel() || port.IsHarnessTypeDefined();
            var isVertical = port.IsVertical();
            // Orientation decides which pin is the upward end: pin 1 on a vertical port, pin 2
            // otherwise. For example, a vertical port whose pin 1 link is an unmasked net with
            // real connections and whose pin 2 link is masked comes out as Up.
            var portUpwardPin = isVertical ? port.GetPin1() : port.GetPin2();
            var portDownwardPin = isVertical ? port.GetPin2() : port.GetPin1();
            var portUpwardEndConnectionLink = schematic.GetConnectionLink(portUpwardPin.GetConnectionId());
            var portDownwardEndConnectionLink = schematic.GetConnectionLink(portDownwardPin.GetConnectionId());
            // A masked link leaves its end unconnected in both passes, whatever it holds.
            var isPortUpwardEndMasked = portUpwardEndConnectionLink.IsMasked(schematic);
            var isPortDownwardEndMasked = portDownwardEndConnectionLink.IsMasked(schematic);
            // A link holding only empty connections has no wire type worth testing, so those ends
            // are judged by the objects attached directly to the link instead of by the link's
            // connection type.
            bool portUpwardEndConnectionLinkContainsOnlyEmptyConnections =
                portUpwardEndConnectionLink.ContainsOnlyEmptyConnections(schematic.GetCoreObject);
            bool portDownwardEndConnectionLinkContainsOnlyEmptyConnections =
                portDownwardEndConnectionLink.ContainsOnlyEmptyConnections(schematic.GetCoreObject);

            var isPortUpwardEndConnected = false;
            var isPortDownwardEndConnected = false;
            if (!isBusOrHarness)
            {
                // Net pass: since && binds tighter than ||, an unmasked end counts if its link has
                // real connections of net type, or if it has only empty connections and a non-bus
                // label, pin or directive object sits on it.
                isPortUpwardEndConnected =
                    !isPortUpwardEndMasked && (!portUpwardEndConnectionLinkContainsOnlyEmptyConnections &&
                                               portUpwardEndConnectionLink.Is(ConnectionType.eNet)
                                               || portUpwardEndConnectionLinkContainsOnlyEmptyConnections &&
                                               IsPortEndDirectlyConnectedToValidObject(portUpwardEndConnectionLink, port,
                                                                                       schematic, false));

                isPortDownwardEndConnected = !isPortDownwardEndMasked &&
                                             (!portDownwardEndConnectionLinkContainsOnlyEmptyConnections &&
                                              portDownwardEndConnectionLink.Is(ConnectionType.eNet)
                                              || portDownwardEndConnectionLinkContainsOnlyEmptyConnections &&
                                              IsPortEndDirectlyConnectedToValidObject(
                                                  portDownwardEndConnectionLink, port, schematic, false));
            }

            // Bus pass: runs for bus or harness ports, and also for plain ports when neither end
            // passed the net pass, so a plain port touching only bus or harness wiring can still
            // be marked connected. When it runs it overwrites both flags; when one end already
            // passed the net pass it is skipped, so the other end is then never tested against bus
            // wiring.
            if (isBusOrHarness || !isPortUpwardEndConnected && !isPortDownwardEndConnected)
            {
                isPortUpwardEndConnected =
                    !isPortUpwardEndMasked
                    && (!portUpwardEndConnectionLinkContainsOnlyEmptyConnections
                        && portUpwardEndConnectionLink.ConnectionsType.OneOf(ConnectionType.eBus,
                                ConnectionType.eSignalHarness)
                        || portUpwardEndConnectionLinkContainsOnlyEmptyConnections
                        && IsPortEndDirectlyConnectedToValidObject(portUpwardEndConnectionLink, port, schematic, true));
                isPortDownwardEndConnected =
                    !isPortDownwardEndMasked
                    && (!portDownwardEndConnectionLinkContainsOnlyEmptyConnections
                        && portDownwardEndConnectionLink.ConnectionsType.OneOf(ConnectionType.eBus,
                               ConnectionType.eSignalHarness)
                        || portDownwardEndConnectionLinkContainsOnlyEmptyConnections
                        && IsPortEndDirectlyConnectedToValidObject(portDownwardEndConnectionLink, port, schematic,
                               true));
            }

            // Both flags true gives Both, only one gives Up or Down, and neither gives None.
            if (isPortUpwardEndConnected)
            {
                if (isPortDownwardEndConnected)
                {
                    return Rt_Schematic.TPortConnectedEnd.Both;
                }

                return Rt_Schematic.TPortConnectedEnd.Up;
            }

            if (isPortDownwardEndConnected)
            {
                return Rt_Schematic.TPortConnectedEnd.Down;
            }

            return Rt_Schematic.TPortConnectedEnd.None;
        }

        /// <summary>
        /// Returns true on the first attached object whose kind matches the mode: with
        /// lookForBusOrHarnessObjects true only bus-labelled or harness objects count, otherwise
        /// only the others do. Objects of the wrong kind are skipped rather than ending the search.
        /// </summary>
        private static bool IsPortEndDirectlyConnectedToValidObject(ConnectionLink portEndConnectionLink, Port port,
                                                                    SchematicData schematic,
                                                                    bool lookForBusOrHarnessObjects)
        {
            // Active net labels are checked first; a bus signals label matches only in bus mode
            // and any other label only in net mode.
            foreach (var netLabel in portEndConnectionLink.GetNetLabelsActive(schematic))
            {
                if (netLabel.Signals.Value.IsBusSignalsLabel())
                {
                    if (!lookForBusOrHarnessObjects)
                    {
                        continue;
                    }

                    return true;
                }

                if (!lookForBusOrHarnessObjects)
                {
                    return true;
                }
            }

            foreach (var pinBase in portEndConnectionLink.GetConnectedPins(schematic))
            {
                // The port's own pins are ignored so it never counts as connected to itself;
                // masked ports, and masked pins of any other owner, are ignored as well.
                if (pinBase.OwnerObject is Port connectedPort)
                {
                    if (connectedPort.Id == port.Id)
                    {
                        continue;
                    }

                    if (schematic.IsMasked(connectedPort))
                    {
                        continue;
                    }
                }
                else if (schematic.IsMasked(pinBase))
                {
                    continue;
                }

                // A pin counts as bus or harness when its signal text is a bus signals label or
                // HasDefinedHarnessType(true) holds for it.
                if (pinBase.Signals.Value.IsBusSignalsLabel() || pinBase.HasDefinedHarnessType(true))
                {
                    if (!lookForBusOrHarnessObjects)
                    {
                        continue;
                    }

                    return true;
                }

                if (!lookForBusOrHarnessObjects)
                {
                    return true;
                }
            }

            // Directive objects count only in net mode; in bus mode a link carrying nothing but
            // directives yields false.
            if (!lookForBusOrHarnessObjects)
            {
                if (portEndConnectionLink.GetDirectiveObjectsActive(schematic).Any())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
