/*
 * Refreshes the stored connected-end state of ports after an edit. Update pulls a lazy,
 * de-duplicated stream of ports, reruns PortsConnectedEndsCalculator on each and writes the result
 * back only when it differs, reporting each written port's id through the callback. The stream
 * first yields ports changed by the command executor and then ports reached from objects affected
 * by compile masks. Connections, net labels, parts, pins and directive objects are followed to
 * their connection links and on to the ports whose pins sit there. Separate seen-lists keep each
 * port, and each link, to a single visit per run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Core.Commands;
using SCHInterfaces;
using Melnotro.Edp.Classes;
using Melnotro.Sch.Base.Extensions;

namespace Melnotro.Sch.Core.Model.ScrapCompile
{
    public static class PortsConnectedEndsUpdater
    {
        public static void Update(SchematicData schematic, CommandExecutor executor,
                                  IReadOnlyList<Layer2Id> compileMasksAffectedObjectsIds,
                                  Action<Layer2Id> addUpdatedObjectId)
        {
            foreach (var port in GetPortsToAnalyze(schematic, executor, compileMasksAffectedObjectsIds))
            {
                // The connected-end state lives on the port's owner interface object; a port whose
                // owner is not an ISchPort is skipped without calculation.
                var schInterfacesPort = ((RT_SchDataModel.ISchDataObject)port.SchData).GetOwner() as ISchPort;
                if (schInterfacesPort != null)
                {
                    var calculatedPortEndState = PortsConnectedEndsCalculator.Calculate(port, schematic);
                    var previousPortEndState = schInterfacesPort.GetState_ConnectedEnd();
                    //update only in the case when port end state has changed
                    if (calculatedPortEndState != previousPortEndState)
                    {
                        schInterfacesPort.SetState_ConnectedEnd(calculatedPortEndState);
                        // Because the port stream is lazy, this callback runs while the walk over
                        // changes and affected objects is still in progress.
                        addUpdatedObjectId(port.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields each port once, in order of first appearance: changed, non-deleted ports
        /// from the executor first, then ports reached through affected objects. Nothing is
        /// gathered until Update enumerates it, so calculation is interleaved with the walk.
        /// </summary>
        private static IEnumerable<Port> GetPortsToAnalyze(SchematicData schematic, CommandExecutor executor,
                                                           IReadOnlyList<Layer2Id> compileMasksAffectedObjectsIds)
        {
            // Seen ids go into a list created on first use; a port reached both as a change and
            // through an affected object is analysed only once.
            List<Layer2Id> returnedPortsIds = null;

            foreach (var port in executor.GetChanges<Port>(change => !change.IsDeleted).Select(change => change.GetObject()))
            {
                if (ShouldReturnPort(port.Id))
                {
                    yield return port;
                }
            }

            foreach (var port in GetPortsToAnalyze(schematic, compileMasksAffectedObjectsIds))
            {
                if (ShouldReturnPort(port.Id))
                {
                    yield return port;
                }
            }

            // Records the id and returns true the first time it is seen, false on every repeat.
            bool ShouldReturnPort(Layer2Id portId)
            {
                if (returnedPortsIds == null)
                {
                    returnedPortsIds = new List<Layer2Id>();
                }

                if (!returnedPortsIds.Contains(portId))
                {
                    returnedPortsIds.Add(portId);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Walks each affected object to the ports on the connection links it touches. One
        /// processed-links list is shared across all objects, so a link reached from several of
        /// them is scanned once.
        /// </summary>
        private static IEnumerable<Port> GetPortsToAnalyze(SchematicData schematic,
                                                           IReadOnlyList<Layer2Id> compileMasksAffectedObjectsIds)
        {
            List<Layer2Id> processedConnectionLinksIds = null;

            foreach (var coreObject in compileMasksAffectedObjectsIds.Select(schematic.GetCoreObject))
            {
                switch (coreObject)
                {
                    // An id with no core object in the schematic is skipped.
                    case null:
                        continue;
                    // A connection is followed through its own link, which must hold real,
                    // non-empty connections; net labels, directives and pins instead look for
                    // links holding only empty connections.
                    case Connection connection:
                        foreach (var port in GetPortsToAnalyze(connection.Id, schematic, ShouldConnectionLinkBeProcessed,
                                     false))
                        {
                            yield return port;
                        }

                        break;
                    case NetLabel netLabel:
                        foreach (var connectionId in netLabel.GetConnectionsIds())
                        {
                            foreach (var port in GetPortsToAnalyze(connectionId, schematic,
                                         ShouldConnectionLinkBeProcessed, true))
                            {
                                yield return port;
                            }
                        }

                        break;
                    // A part that is a Port is yielded directly, masked or not; Calculate then
                    // returns None for a masked one. Every part's pins are followed as well.
                    case PartBase partBase:
                    {
                        if (partBase is Port partBasePort)
                        {
                            yield return partBasePort;
                        }

                        foreach (var pinBase in partBase.GetPinsBase())
                        {
                            foreach (var port in GetPortsToAnalyze(pinBase, schematic, ShouldConnectionLinkBeProcessed))
                            {
                                yield return port;
                            }
                        }

                        break;
                    }
                    // A pin on its own is followed the same way as a part's pins.
                    case PinBase pinBase:
                        foreach (var port in GetPortsToAnalyze(pinBase, schematic, ShouldConnectionLinkBeProcessed))
                        {
                            yield return port;
                        }

                        break;
                    case DirectiveObject directiveObject:
                        foreach (var connectionId in directiveObject.GetConnectionsIds())
                        {
                            foreach (var port in GetPortsToAnalyze(connectionId, schematic,
                                         ShouldConnectionLinkBeProcessed, true))
                            {
                                yield return port;
                            }
                        }

                        break;
                }
            }

            // Marks a link processed and returns true only on its first request; every branch
            // above reaches it through the closure, so they share the list.
            bool ShouldConnectionLinkBeProcessed(Layer2Id connectionLinkId)
            {
                if (processedConnectionLinksIds == null)
                {
                    processedConnectionLinksIds = new List<Layer2Id>();
                }

                if (!processedConnectionLinksIds.Contains(connectionLinkId))
                {
                    processedConnectionLinksIds.Add(connectionLinkId);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Hidden pins yield nothing, and a pin with an empty connection id has no link to follow.
        /// </summary>
        private static IEnumerable<Port> GetPortsToAnalyze(PinBase pinBase, SchematicData schematic,
                                                           Func<Layer2Id, bool> shouldConnectionLinkBeProcessed)
        {
            if (pinBase is HiddenPin)
            {
                yield break;
            }

            var connectionId = pinBase.GetConnectionId();

            if (connectionId != Layer2Id.Empty)
            {
                foreach (var port in GetPortsToAnalyze(connectionId, schematic, shouldConnectionLinkBeProcessed, true))
                {
                    yield return port;
                }
            }
        }

        /// <summary>
        /// Yields ports whose pins sit on the link of the given connection, provided the link's
        /// empty-connections state equals the requested one and the link has not been processed
        /// yet.
        /// </summary>
        private static IEnumerable<Port> GetPortsToAnalyze(Layer2Id connectionId, SchematicData schematic,
                                                           Func<Layer2Id, bool> shouldConnectionLinkBeProcessed,
                                                           bool shouldConnectionLinkContainOnlyEmptyConnections)
        {
            var connectionLink = schematic.GetConnectionLink(connectionId);

            // The link is marked processed only once it passes the empty-connections check, so a
            // caller wanting the other kind does not hide it from later callers.
            if (connectionLink.ContainsOnlyEmptyConnections(schematic.GetCoreObject) ==
                shouldConnectionLinkContainOnlyEmptyConnections)
            {
                if (shouldConnectionLinkBeProcessed(connectionLink.Id))
                {
                    foreach (var portPin in connectionLink.GetConnectedPins(schematic))
                    {
                        // Masked ports are dropped here, and pins owned by anything other than a
                        // port are ignored.
                        if (portPin.OwnerObject is Port port && !schematic.IsMasked(port))
                        {
                            yield return port;
                        }
                    }
                }
            }
        }
    }
}
