using System;
using System.Linq;
using System.Collections.Generic;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.DesignUtils.ConnectionsArrays;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Commands;
using Melnotro.Sch.Core.Commands.Connectivity;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;

namespace Melnotro.Sch.Core.DesignUtils
{
    /// <summary>
    ///     Helps to auto connect objects within schematic design.
    /// </summary>
    /// <remarks>
    ///     This class is able to auto connect:
    ///     - Junctions to Pins/Connections/Junctions
    ///     - Pins to Pins/Connections
    ///     - NetLabels to Connections
    ///     - DirectiveObjects to Connections
    /// </remarks>
    public class ObjectsAutoConnector
    {
        /// <summary>
        ///     Responsible for storing and managing of schematic objects positions.
        ///     This is the main connectivity engine.
        /// </summary>
        private SchSurfaceObjects surface;

        /// <summary> The maximum distance between two points that allows to connect them. </summary>
        private int ProximityDelta { get; set; }


        /// <summary>
        /// Holds the arrays of connection points. Every Collect/Remove on the surface below is
        /// mirrored here so both stay in step.
        /// </summary>
        private IConnectionsArraysManager ConnectionsArraysManager { get; }


        #region Constructors and Initialization

        /// <summary> Creates the ObjectsAutoConnector object. </summary>
        /// <param name="sheetSizeX">Sheet size x</param>
        /// <param name="sheetSizeY">Sheet size y</param>
        /// <param name="displaySystem"></param>
        /// <param name="dataBBox">Bounding box of the schematic objects. Used to initialize size of the connectivity surface.</param>
        /// <param name="connectionsArraysManager"></param>
        public ObjectsAutoConnector(int sheetSizeX, int sheetSizeY, Rt_Schematic.TUnitSystem displaySystem,
            Box2 dataBBox, IConnectionsArraysManager connectionsArraysManager)
        {
            // The surface must exist before any points are collected, so it is built first.
            SetSheetSize(sheetSizeX, sheetSizeY, displaySystem, dataBBox);
            ConnectionsArraysManager = connectionsArraysManager;
        }


        /// <summary> Initializes the connecting process by finding old objects to delete/move/undelete. </summary>
        public void InitConnectingProcess()
        {
            // Must run before a connecting pass. FinishConnectingProcess closes the pass and
            // passes the collected changes on.
            ConnectionsArraysManager.InitChangingProcess();
        }

        #endregion


        #region Collect/Remove Points (Public)

        /// <summary>
        /// Auto junctions are skipped as points because the connection generates them. Only
        /// junctions the user placed can be connected to. Segments are still added whole, so an
        /// auto junction on one is covered as part of that section.
        /// </summary>
        private void CollectPoints(Connection connection)
        {
            foreach (Junction oneJunction in connection.GetJunctions())
            {
                if (!(oneJunction is AutoJunction))
                {
                    surface.AddPoint(oneJunction.Location, connection.Id, oneJunction.Id);
                }
            }

            foreach (Segment oneSegment in connection.GetSegments(false))
            {
                Junction j1 = oneSegment.GetJunction1();
                Junction j2 = oneSegment.GetJunction2();
                surface.AddSection(j1.Location, j2.Location, connection.Id, j1.Id, j2.Id);
            }

            ConnectionsArraysManager.AddConnectionsFromConnectionJunctions(connection);
        }
        

        /// <summary>
        /// Removes the connection's points from the surface.
        /// </summary>
        /// <param name="connection"><see cref="Connection"/> to remove</param>
        public void RemovePoints(Connection connection)
        {
            // Must mirror CollectPoints(Connection) exactly: the same auto-junction skip and the
            // same segments. Otherwise stale points stay on the surface.
            foreach (Junction oneJunction in connection.GetJunctions())
            {
                if (!(oneJunction is AutoJunction))
                {
                    surface.RemovePoint(oneJunction.Location, connection.Id, oneJunction.Id);
                }
            }

            foreach (Segment oneSegment in connection.GetSegments(false))
            {
                Junction j1 = oneSegment.GetJunction1();
                Junction j2 = oneSegment.GetJunction2();
                surface.RemoveSection(j1.Location, j2.Location, connection.Id, j1.Id, j2.Id);
            }

            // First drops the arrays this connection owns, then those of other objects that only
            // refer to it.
            ConnectionsArraysManager.RemoveConnectionsByOwnerObjectId(connection.Id);
            ConnectionsArraysManager.RemoveUpdateOrRestoreConnectionsByAssociatedObjectId(connection.Id);
        }


        private void CollectPoints(PartBase part)
        {
            // Each pin base is registered at its own location with no owner id. Pins that share a
            // location get separate points.
            foreach (PinBase oneRelevantPinBase in part.GetPinsBase(true))
            {
                surface.AddPoint(oneRelevantPinBase.Location, oneRelevantPinBase.Id);
                ConnectionsArraysManager.AddConnectionFromPinBase(oneRelevantPinBase);
            }
        }


        /// <summary>
        /// Removes corresponding pins's points from the surface.
        /// </summary>
        /// <param name="part"><see cref="PartBase"/> part</param>
        public void RemovePoints(PartBase part)
        {
            // Call this with the object as it was before the change. The points were stored at its
            // old locations.
            foreach (PinBase onePinBase in part.GetPinsBase(true))
            {
                surface.RemovePoint(onePinBase.Location, onePinBase.Id);
                ConnectionsArraysManager.RemoveConnectionsByOwnerObjectId(onePinBase.Id);
                ConnectionsArraysManager.RemoveUpdateOrRestoreConnectionsByAssociatedObjectId(onePinBase.Id);
            }
        }


        /// <summary>
        /// Collects the point of the <see cref="NetLabel">net label</see> on the surface.
        /// </summary>
        /// <param name="netLabel"><see cref="NetLabel"/> to collect point of</param>
        public void CollectPoints(NetLabel netLabel)
        {
            surface.AddPoint(netLabel.Location, netLabel.Id);
        }


        /// <summary>
        /// Removes the point of the <see cref="NetLabel">net label</see> from the surface.
        /// </summary>
        /// <param name="netLabel"><see cref="NetLabel"/> to remove point of</param>
        public void RemovePoints(NetLabel netLabel)
        {
            surface.RemovePoint(netLabel.Location, netLabel.Id);
        }


        /// <summary>
        /// Collects the point of the <see cref="DirectiveObject"/> on the surface.
        /// </summary>
        /// <param name="directiveObject"><see cref="DirectiveObject"/> to collect point of</param>
        public void CollectPoints(Design.DirectiveObject directiveObject)
        {
            surface.AddPoint(directiveObject.Location, directiveObject.Id);
        }


        /// <summary>
        /// Removes the point of the <see cref="DirectiveObject"/> from the surface.
        /// </summary>
        /// <param name="directiveObject"><see cref="DirectiveObject"/> to remove point of</param>
        public void RemovePoints(Design.DirectiveObject directiveObject)
        {
            // Only the directive overload checks for null. The other RemovePoints overloads expect
            // a non-null object.
            if (directiveObject != null)
            {
                surface.RemovePoint(directiveObject.Location, directiveObject.Id);
            }
        }


        #endregion


        /// <summary> Creates the connections. </summary>
        public void CreateConnections(
            Func<Layer2Id, bool> connectPredicate, CommandExecutor executor, SchematicData schematic)
        {
            // Order matters. Parts go first so their pins are on the surface when connections are
            // processed, and connections go before labels and directives. The pin-base and
            // free-label passes then only see objects the earlier passes left unconnected.
            // Blankets come last because they are matched against the final connections.
            ProcessParts(executor, connectPredicate);
            ProcessConnections(executor, connectPredicate);
            ProcessNetLabels(executor, connectPredicate);
            ProcessDirectiveObjects(executor, connectPredicate);
            HandleCoreObjectsOnPinBases(executor);
            HandleFreeNetLabels(executor);
            HandleFreePinBases(executor);
            ProcessBlankets(executor, connectPredicate, schematic);
        }

        /// <summary>
        /// An end of a changed port, power object, cross-sheet connector or entry that touches
        /// nothing gets its own empty connection, as a lone net label does, so each such end has a
        /// connection link to compile. Part pins may stay unconnected. An empty connection that its
        /// pin has left (the object moved or was deleted) and that holds no label or directive is
        /// removed.
        /// </summary>
        private void HandleFreePinBases(CommandExecutor executor)
        {
            foreach (ChangeModel<Connection> change in executor.GetChanges<Connection>(chg => !chg.IsDeleted))
            {
                if (change.NewObject is IConnectionEmpty && !change.NewObject.GetConnectedPinsIds().Any()
                    && change.NewObject.GetNetLabelsIds().Count == 0 && change.NewObject.GetDirectiveObjectsIds().Count == 0)
                {
                    executor.ExecuteCommand(CommandsFactory.Instance.GetDeleteCommand(change.NewObject.GetType(), change.Id));
                }
            }

            foreach (ChangeModel<PartBase> change in executor.GetChanges<PartBase>(chg => !chg.IsDeleted))
            {
                foreach (PinBase pinBase in change.NewObject.GetPinsBase(true)
                    .Where(pin => !(pin is Pin) && !pin.HasConnection() && pin.AllowToConnectEmptyConnection()))
                {
                    Connection connection = CreateEmptyConnection(pinBase);
                    executor.ExecuteCommand(CommandsFactory.Instance.GetAddCommand(connection));
                    executor.ExecuteCommand(CommandsFactory.Instance.GetConnectCommand(
                        pinBase.GetType(), pinBase.Id, connection.GetType(), connection.Id));
                    CollectPoints(connection);
                }
            }
        }

        /// <summary>
        /// Supports the copy-pasting of the net labels that have no connections.
        /// In this situation <see cref="ChangeModel{TObject}.NewObject"/> is cloned from the source schematic object
        /// as is and account it's connections that are connected to the net label and refer to the source objects.
        /// Such connections are deleted by copiers but the ids remain in the net labels.
        /// It leads to errors when the connection compile and data model updates process cannot find
        /// the connections of the changed net label
        /// </summary>
        /// <param name="executor">Active instance of <see cref="CommandExecutor"/></param>
        private void HandleFreeNetLabels(CommandExecutor executor)
        {
            // The changes are copied to a list before the loop, because the loop runs commands on
            // the same executor.
            foreach (
                ChangeModel<NetLabel> change in
                    executor.GetChanges<NetLabel>(chg => !chg.IsDeleted).ToList())
            {
                NetLabel newNetLabel = change.NewObject;

                int newNetLabelConnectionsCount = newNetLabel.GetConnectionsIds().Count;
                // With no connection, the label gets a new empty connection at its own location.
                // Directive objects on the same spot are joined to it, so a lone label still has a
                // connection to compile.
                if (newNetLabelConnectionsCount == 0)
                {
                    Connection connection = CreateEmptyConnection(newNetLabel);
                
                    executor.ExecuteCommand(CommandsFactory.Instance.GetAddCommand(connection));
                            executor.ExecuteCommand(
                                CommandsFactory.Instance.GetConnectCommand<NetLabel, Connection>(
                                    newNetLabel.Id,
                                    connection.Id));
                            // Registers the new empty connection on the surface so later passes in
                            // the same run can find it.
                            CollectPoints(connection);

                    var allThatLieOnNetLabelLocation = surface.GetObjects<DirectiveObject>(
                        newNetLabel.Location, executor.GetDataProviderMethod());

                    foreach (Design.DirectiveObject one in allThatLieOnNetLabelLocation)
                    {
                        executor.ExecuteCommand(
                            CommandsFactory.Instance.GetConnectCommand<Design.DirectiveObject, Connection>(
                                one.Id, connection.Id));
                    }
                }
                else if (newNetLabelConnectionsCount > 1)
                {
                    // With more than one connection, empty connections that have no pins are
                    // deleted. These can be stale references left by a copy. Connections that
                    // carry pins are kept.
                    foreach (Layer2Id connectionId in newNetLabel.GetConnectionsIds().ToList())
                    {
                        Connection onecConnection =
                            executor.GetDataProvider().GetObjectCurrent(connectionId) as Connection;
                        if (onecConnection is IConnectionEmpty && !onecConnection.GetConnectedPinsIds().Any())
                        {
                            executor.ExecuteCommand(
                                CommandsFactory.Instance.GetDeleteCommand(onecConnection.GetType(), connectionId));
                        }
                    }
                }
            }
        }


        /// <summary>
        ///     This metod executes unconnection command for newly added or updated schematic objects,
        ///     that are connectable and are located far from objects they are connected.
        /// </summary>
        /// <param name="executor"><see cref="CommandExecutor"/> that process objects.</param>
        /// <param name="connectPredicate">Filters the connectable objects.</param>
        public void DropPoints(CommandExecutor executor, Func<Layer2Id, bool> connectPredicate)
        {
            // The old object is removed for deleted objects and for updated objects that pass the
            // predicate. The later Process* passes then re-add the new object at its current
            // place. If this runs without the later pass, updated objects disappear from the
            // surface.
            foreach (ChangeModel<Connection> change in executor.GetChanges<Connection>(
                chg => chg.IsDeleted || (chg.IsUpdated && connectPredicate(chg.Id))))
            {
                RemovePoints(change.OrgObject);
            }

            foreach (ChangeModel<PartBase> change in executor.GetChanges<PartBase>(
                chg => chg.IsDeleted || (chg.IsUpdated && connectPredicate(chg.Id))))
            {
                RemovePoints(change.OrgObject);
            }

            foreach (ChangeModel<NetLabel> change in executor.GetChanges<NetLabel>(
                chg => chg.IsDeleted || (chg.IsUpdated && connectPredicate(chg.Id))))
            {
                RemovePoints(change.OrgObject);
            }

            foreach (ChangeModel<Design.DirectiveObject> change in executor.GetChanges<Design.DirectiveObject>(
                chg => chg.IsDeleted || (chg.IsUpdated && connectPredicate(chg.Id))))
            {
                RemovePoints(change.OrgObject);
            }
        }


        
        /// <summary>
        ///     Unlinks the updated and deleted connections together with the connections linked to them,
        ///     then links the added or updated connections and the unlinked connections again.
        /// </summary>
        /// <param name="executor"><see cref="CommandExecutor"/> that process objects.</param>
        /// <param name="schematic"></param>
        /// <returns>The changed <see cref="ConnectionLinker"/>, or the schematic's one if nothing was relinked.</returns>
        public ConnectionLinker LinkConnections(CommandExecutor executor, SchematicData schematic)
        {
            // Created lazily by GetLinker as an editable copy of the schematic linker. It stays
            // null if no connection needed unlinking or linking.
            ConnectionLinker linker = null;
            HashSet<Layer2Id> unlinkedConnectionsIds = new HashSet<Layer2Id>();

            List<ChangeModel<Connection>> addedConnectionCopyChanges =
                executor.GetChanges<Connection>().ToList();

            foreach (ChangeModel<Connection> changeModel in addedConnectionCopyChanges)
            {
                // Added connections have no links yet. Only updated or deleted ones are unlinked.
                // Everything they were linked to is unlinked too, so that group is rebuilt from
                // scratch.
                if (!changeModel.IsAdded)
                {
                    ConnectionLink link = GetLinker().Unlink(changeModel.Id);
                    if (link != null)
                    {
                        foreach (Layer2Id oneConnectionId in link.GetConnectionsIds().ToArray())
                        {
                            unlinkedConnectionsIds.Add(oneConnectionId);
                            GetLinker().Unlink(oneConnectionId);
                        }
                    }
                }
            }

            Func<Layer2Id, CoreObject> dataProviderMethod = executor.GetDataProviderMethod();

            foreach (ChangeModel<Connection> changeModel in addedConnectionCopyChanges)
            {
                // Changed connections are relinked in this loop from their new state. Taking them
                // out of the set stops the last loop from linking them a second time.
                unlinkedConnectionsIds.Remove(changeModel.Id);
                if (changeModel.IsDeleted)
                {
                    continue;
                }

                // Commands from TryConnectBusNet are collected first and run after linking. They
                // are not run while the surface is still being queried.
                List<Command> commands = new List<Command>();
                LinkAddedOrUpdatedConnection(changeModel.NewObject, dataProviderMethod,
                    GetLinker(), commands);
                commands.ForEach(cmd => executor.ExecuteCommand(cmd));
            }

            foreach (Layer2Id oneConnectionId in unlinkedConnectionsIds)
            {
                // Connections that were unlinked only as neighbours are relinked from schematic
                // data. A null command list means no bus entries are generated for them.
                LinkAddedOrUpdatedConnection(schematic.GetObject<Connection>(oneConnectionId), dataProviderMethod,
                    GetLinker(), null);
            }

            // If nothing was touched, the schematic's own linker is returned unchanged.
            return linker ?? schematic.GetConnectionLinker();

            ConnectionLinker GetLinker() =>
                linker ?? (linker = schematic.GetConnectionLinker().CreateLinkerForEdit());
        }


        /// <summary>
        ///     Analyzes and links added or updated connection or part that connections endpoints might
        ///     also affect on other connections within current design. Sends necessary commands for
        ///     update connections with respect to current changes.
        /// </summary>
        /// <param name="newConnection"> Connection that was added or updated in design. </param>
        /// <param name="dataProvider"> <see cref="IObjectProvider.GetDataProviderMethod"/> </param>
        /// <param name="linker"> Current connection linker. </param>
        /// <param name="cmds"> Commands. </param>
        private void LinkAddedOrUpdatedConnection(Connection newConnection,
            Func<Layer2Id, CoreObject> dataProvider, ConnectionLinker linker,
            List<Command> cmds = null)
        {
            // The schematic may no longer hold a connection id that was in the unlinked set. That
            // case is skipped.
            if (newConnection == null)
            {
                return;
            }

            // Handle junctions cross connections
            foreach (Junction oneJunction in newConnection.GetUniqueJunctions())
            {
                // Other connections whose point lies at this junction.
                var junctionsToLink = surface.GetObjects<Connection>(oneJunction.Location, dataProvider);

                foreach (Connection oneExistingConnection in junctionsToLink)
                {
                    // Only connections of the same type are linked. Net and bus may instead get an
                    // automatic bus entry.
                    if (oneExistingConnection.GetConnectionType() == newConnection.GetConnectionType())
                    {
                        linker.Link(oneExistingConnection.Id, oneExistingConnection.GetConnectionType(),
                            newConnection.Id, newConnection.GetConnectionType(), oneJunction.Location,
                            this.ProximityDelta);
                    }
                    // Try to connect net to bus
                    else if (cmds != null)
                    {
                        TryConnectBusNet(oneExistingConnection, newConnection, oneJunction.Location, cmds,
                            dataProvider);
                    }
                }

                // Other connections whose segment passes through this junction. Here the new
                // connection's end touches the middle of an existing segment.
                foreach ((Connection existingConnection, Layer2Id junction1Id, Layer2Id junction2Id) in surface.GetSections<Connection>(oneJunction.Location, dataProvider, true))
                {
                    if (existingConnection.GetConnectionType() == newConnection.GetConnectionType())
                    {
                        linker.Link(existingConnection.Id, existingConnection.GetConnectionType(), newConnection.Id, newConnection.GetConnectionType(), oneJunction.Location, ProximityDelta);
                    }
                    // Try to connect net to bus
                    else if (cmds != null && newConnection.GetConnectionType() == ConnectionType.eNet) 
                    {
                        TryConnectBusNet(newConnection, existingConnection, oneJunction.Location, cmds, dataProvider);
                    }

                    AnalyzeConnectionBetweenJunctionAndSegment(newConnection, oneJunction.Id, existingConnection,
                        junction1Id, junction2Id);
                }
            }

            // Handle connections cross each other
            foreach (Segment oneSegment in newConnection.GetSegments(false))
            {
                // Points of other connections that lie on this new segment. This is the
                // same-segment check made the other way round.
                var junctionsToLink = surface.GetObjectsWithLocation<Connection>(oneSegment, dataProvider, true);

                foreach ((Connection existingConnection, Point location, Layer2Id junctionId) in junctionsToLink)
                {
                    if (existingConnection.GetConnectionType() == newConnection.GetConnectionType())
                    {
                        linker.Link(existingConnection.Id, existingConnection.GetConnectionType(),
                            newConnection.Id, newConnection.GetConnectionType(), location, this.ProximityDelta);
                    }
                    // Try to connect net to bus
                    else if (cmds != null && newConnection.GetConnectionType() == ConnectionType.eBus)
                    {
                        TryConnectBusNet(existingConnection, newConnection, location, cmds, dataProvider);
                    }

                    AnalyzeConnectionBetweenJunctionAndSegment(existingConnection, junctionId, newConnection,
                        oneSegment.GetJunction1().Id, oneSegment.GetJunction2().Id);
                }
            }

            void AnalyzeConnectionBetweenJunctionAndSegment(Connection junctionConnection,
                Layer2Id connectingJunctionId, Connection segmentConnection, Layer2Id segmentJunction1Id,
                Layer2Id segmentJunction2Id)
            {
                Junction connectingJunction = junctionConnection.GetJunction(connectingJunctionId);
                // An auto junction, or one the connection no longer has, makes no mid-segment
                // connection point.
                if (connectingJunction == null || connectingJunction is AutoJunction)
                {
                    return;
                }

                ConnectionsArrayType junctionType = ConnectionsArraysManagerUtils.DefineType(junctionConnection);
                ConnectionsArrayType segmentType = ConnectionsArraysManagerUtils.DefineType(segmentConnection);
                // Both connections must map to the same array type. The segment ends used are the
                // nearest non-auto junctions on each side.
                if (junctionType == segmentType
                    && TryGetSegmentJunctionToUse(segmentConnection, segmentJunction1Id, true, out Junction firstJunction)
                    && TryGetSegmentJunctionToUse(segmentConnection, segmentJunction2Id, false, out Junction secondJunction))
                {
                    ConnectionsArraysManager.AddOrUpdateConnectionsFromTheMiddleOfConnectionSegment(segmentConnection,
                        firstJunction.Id, secondJunction.Id, connectingJunction.Location, junctionConnection.Id);
                }
            }
        }


        /// <summary>
        /// Only a net with a bus, in either argument order, gets a bus entry. Other pairs do
        /// nothing.
        /// </summary>
        private void TryConnectBusNet(Connection connection, Connection newConnection, Point location,
            List<Command> commands, Func<Layer2Id, CoreObject> dataProvider)
        {
            // if the bus is being changed, the net is attempted to be connected is existing colliding connection
            if (connection is Bus && newConnection is Net)
            {
                // The arguments are swapped so the body below always sees the net first and the
                // bus second.
                TryConnectBusNet(newConnection, connection, location, commands, dataProvider);
                return;
            }

            // if the net is being changed, the bus is attempted to be connected is existing colliding connection
            if (connection is Net net && !net.IsEmpty() 
                && newConnection is Bus bus)
            {
                // check if there is suitable bus entry
                if (bus.GetBusEntryEndpointsIds().Any(channelId =>
                {
                    if (dataProvider(channelId) is BusEntryEndpoint endpoint
                        && endpoint.OwnerObject.AutoGenerated && endpoint.OwnerObject.HasConnection(net.Id) && endpoint.OwnerObject.Location.AreConnected(location, this.ProximityDelta))
                    {
                        return true;
                    }

                    return false;
                }))
                {
                    return; // the bus entry already exists
                }
                // The ids come from the net id, the bus id and the location. The same crossing
                // always gives the same entry id, and the endpoint ids follow it in sequence.
                var id = SchematicUtils.MixedId(net.Id, bus.Id, location);
                BusEntryEndpoint endpoint1 = new BusEntryEndpoint(SchematicUtils.NextId(id)) {Location = location};
                BusEntryEndpoint endpoint2 = new BusEntryEndpoint(SchematicUtils.NextId(endpoint1.Id)) {Location = location};
                BusEntry busEntry = new BusEntry(id, endpoint1, endpoint2) {Location = location, AutoGenerated = true};

                // The entry is added before its endpoints are connected, so the connect commands
                // refer to an object that exists.
                commands.Add(new AddObject(busEntry));
                commands.Add(new BusEntryEndpointBusConnect(busEntry.GetEndpoint1().Id, bus.Id));
                commands.Add(new PinConnectionConnect(busEntry.GetEndpoint2().Id, net.Id));
            }
        }

        /// <summary>
        ///     Pins can be connected to nets only; other pin bases can be connected to any connection.
        /// </summary>
        /// <returns>true if connection is allowed; otherwise false</returns>
        private bool IsConnectionAllowed(PinBase pin, Connection connection)
        {

            // A plain Pin can only join a Net. Every other pin base, such as a port or an entry,
            // may join any connection type.
            if (pin is Pin)
            {

                return connection is Net;
            }

            return true;
        }


        /// <summary>
        /// Only non-deleted parts that pass the predicate are handled here. Their pins are joined
        /// to touching pins, to connection ends and to segment interiors. The part is then
        /// collected onto the surface.
        /// </summary>
        private void ProcessParts(CommandExecutor executor, Func<Layer2Id, bool> connectPredicate)
        {
            Func<Layer2Id, CoreObject> dataProvider = executor.GetDataProviderMethod();

            foreach (
                ChangeModel<PartBase> change in
                    executor.GetChanges<PartBase>(
                        chg => !chg.IsDeleted && connectPredicate(chg.Id)))
            {
                PartBase partBase = change.NewObject;
                // Pins of the same part that share a location are joined first.
                ProcessCoveringPins(partBase, executor);
                foreach (PinBase pinBase in partBase.GetPinsBase(true))
                {
                    foreach (PinBase oneAnotherPin in surface.GetObjects<PinBase>(
                        pinBase.Location, dataProvider))
                    {
                        executor.ExecuteCommand(
                            CommandsFactory.Instance.GetConnectCommand<PinBase, PinBase>(
                                pinBase.Id, oneAnotherPin.Id));
                        ConnectionsArraysManager.RestoreConnectionFromPinBase(oneAnotherPin);
                        // Only the first overlapping pin is joined. Any further pins at the same
                        // spot are ignored.
                        break; // in theory, this should never happen; don't expect multiple pins overlap
                    }

                    foreach (Connection connection in
                        surface.GetObjects<Connection>(pinBase.Location, dataProvider))
                    {
                        // A bus entry joins a bus only through its endpoint connect below, never
                        // through this location match.
                        if (change.Is<BusEntry>() && connection is Bus)
                        {
                            // bus to bus entry should always be connected by endpoint; location doesn't mater
                            continue;
                        }

                        if (IsConnectionAllowed(pinBase, connection)) 
                        { 
                            executor.ExecuteCommand(
                                CommandsFactory.Instance.GetConnectCommand<PinBase, Connection>(
                                    pinBase.Id, connection.Id));
                        }
                    }

                    // pins of part should be connected no matter where they are connected to in the middle of the wire
                    // this is what true was specified for as the third parameter in the loop below
                    foreach ((Connection connection, Layer2Id segmentJunction1Id, Layer2Id segmentJunction2Id) in surface.GetSections<Connection>(pinBase.Location, dataProvider, true))
                    {
                        // part can connect any location on bus
                        if (!change.Is<BusEntry>())
                        {
                            // The check is skipped where the connection already has a junction at
                            // the pin. The point-based loop above has already connected that case.
                            if (IsConnectionAllowed(pinBase, connection) && connection.GetJunction(pinBase.Location, ProximityDelta) == null)
                            {
                                executor.ExecuteCommand(
                                    CommandsFactory.Instance.GetConnectCommand<PinBase, Connection>(
                                        pinBase.Id, connection.Id));
                            }

                            AnalyzeConnectionBetweenPinBaseAndSegment(pinBase, connection, segmentJunction1Id, segmentJunction2Id);
                        }
                    }

                    // entry endpoint can connect only to bus
                    if (change.Is<BusEntry>())
                    {
                        // Entry endpoints match any point on a bus segment, ends included, because
                        // false is passed here.
                        foreach ((Bus bus, Layer2Id _, Layer2Id _) in surface.GetSections<Bus>(pinBase.Location, dataProvider, false))
                        {
                            executor.ExecuteCommand(
                                CommandsFactory.Instance.GetConnectCommand<BusEntryEndpoint, Bus>(
                                    pinBase.Id, bus.Id));
                        }
                    }
                }

                // The part goes onto the surface only after its own pins were checked, so a pin is
                // never matched against itself.
                CollectPoints(change.NewObject);
            }
        }


        /// <summary>
        ///     Handles net labels and directive objects that overlap pin bases of changed parts,
        ///     and changed net labels and directive objects that overlap pin bases:
        ///     when neither of them has a connection, an empty connection is created for both;
        ///     otherwise the object is connected to the empty connection of the pin base.
        /// </summary>
        private void HandleCoreObjectsOnPinBases(CommandExecutor executor)
        {
            // This deliberately ignores connectPredicate. Every non-deleted changed part, label
            // and directive is checked.
            Func<Layer2Id, CoreObject> dataProvider = executor.GetDataProviderMethod();

            foreach (
                ChangeModel<PartBase> change in
                    executor.GetChanges<PartBase>(
                        change => !change.IsDeleted))
            {
                PartBase partBase = change.NewObject;
                // Bus entries are left out. Their endpoints connect only to buses and nets.
                if (partBase is BusEntry)
                {
                    continue;
                }
                foreach (PinBase pinBase in partBase.GetPinsBase(true))
                {
                    // only net and directive labels have to be processed for simulation of 
                    // case when pin base pin base is being overlapped by two objects
                    foreach (SchematicObject oneAnotherSchematicObject in surface.GetObjects<SchematicObject>(
                        pinBase.Location, dataProvider))
                    {
                        // The surface can return null for ids the data provider no longer
                        // resolves.
                        if (oneAnotherSchematicObject == null)
                            continue;

                        switch (oneAnotherSchematicObject)
                        {
                            case NetLabel netLabel:
                                HandleCoreObjectOnPinBase(executor, pinBase, netLabel,
                                    netLabel.GetConnectionsIds().Count);
                                break;
                            case DirectiveObject directiveObject:
                                HandleCoreObjectOnPinBase(executor, pinBase, directiveObject,
                                    directiveObject.GetConnectionsIds().Count);
                                break;
                        }
                       
                    }
                }
            }

            foreach (
                ChangeModel<NetLabel> change in
                    executor.GetChanges<NetLabel>(change => !change.IsDeleted))
            {
                NetLabel netLabel = change.NewObject;
                foreach (PinBase pinBase in surface.GetObjects<PinBase>(
                    netLabel.Location, dataProvider))
                {
                    HandleCoreObjectOnPinBase(executor, pinBase, netLabel, netLabel.GetConnectionsIds().Count);
                }
            }

            foreach (ChangeModel<DirectiveObject> change in
                    executor.GetChanges<DirectiveObject>(change => !change.IsDeleted))
            {
                DirectiveObject directiveObject = change.NewObject;
                foreach (PinBase pinBase in surface.GetObjects<PinBase>(
                    directiveObject.Location, dataProvider))
                {
                    HandleCoreObjectOnPinBase(executor, pinBase, directiveObject,
                        directiveObject.GetConnectionsIds().Count);
                }
            }
        }

        private void HandleCoreObjectOnPinBase<T>(CommandExecutor executor, PinBase pinBase, T coreObject,
            int coreObjectConnectionsIdsCount) where T: CoreObject
        {
            // When neither side has a connection, both are joined through a new empty connection.
            // It is collected at once, so later pin bases in this pass see it.
            if (pinBase.HasConnection() == false && coreObjectConnectionsIdsCount == 0)
            {
                Connection connection = CreateEmptyConnection(pinBase);

                executor.ExecuteCommand(
                    CommandsFactory.Instance.GetAddCommand(connection));
                executor.ExecuteCommand(
                    CommandsFactory.Instance.GetConnectCommand(
                        pinBase.GetType(), pinBase.Id, connection.GetType(), connection.Id));
                executor.ExecuteCommand(
                    CommandsFactory.Instance.GetConnectCommand(
                        coreObject.GetType(), coreObject.Id, connection.GetType(), connection.Id));
                CollectPoints(connection);
            }
            else
            {
                // Otherwise the object joins only if the pin's connection is an empty one. A real
                // net or bus is left untouched.
                if (executor.GetDataProviderMethod().Invoke(
                    pinBase.GetConnectionId()) is IConnectionEmpty connectionEmpty)
                {
                    executor.ExecuteCommand(
                        CommandsFactory.Instance.GetConnectCommand(
                            coreObject.GetType(), coreObject.Id, connectionEmpty.GetType(), pinBase.GetConnectionId()));
                }
            }
        }

        /// <summary>
        /// A label with bus signals gets a bus placeholder, and any other label gets a net
        /// placeholder. Each uses a fresh id at the label's location.
        /// </summary>
        private Connection CreateEmptyConnection(NetLabel label)
        {
            if (label.Signals.Value.IsBusSignalsLabel())
            {
                return new BusEmpty(Layer2Id.Create(), label.Location);

            }
            return new NetEmpty(Layer2Id.Create(), label.Location);
        }

        /// <summary>
        /// Bus signals are checked before harness type. A pin with both gets a BusEmpty.
        /// </summary>
        private Connection CreateEmptyConnection(PinBase pin)
        {
            if (pin.Signals.Value.IsBusSignalsLabel())
            {
                return new BusEmpty(Layer2Id.Create(), pin.Location);
            }

            if (HarnessTypeUtils.HasDefinedHarnessType(pin, false))
            {
                return new SignalHarnessEmpty(Layer2Id.Create(), pin.Location);
            }

            return new NetEmpty(Layer2Id.Create(), pin.Location);
        }

        /// <summary>
        ///     ProcessConnections covering pins.
        /// </summary>
        /// <param name="part">Currently processed part.</param>
        /// <param name="executor"><see cref="CommandExecutor"/> that process objects.</param>
        private void ProcessCoveringPins(PartBase part, CommandExecutor executor)
        {
            // Get pins with unique locations.
            Dictionary<Point, PinBase> partPins = new Dictionary<Point, PinBase>();
            // The dictionary keeps the last pin seen at each location. A third pin at a shared
            // spot joins the second, and the chain still links all of them.
            foreach (PinBase pinBase in part.GetPinsBase(true))
            {
                if (partPins.TryGetValue(pinBase.Location, out PinBase alignedPin))
                {
                    // Connect the overlapping pins into single connection.
                    executor.ExecuteCommand(
                        CommandsFactory.Instance.GetConnectCommand<PinBase, PinBase>(
                            pinBase.Id, alignedPin.Id));
                }

                partPins[pinBase.Location] = pinBase;
            }
        }


        private void ProcessConnections(CommandExecutor executor, Func<Layer2Id, bool> connectPredicate)
        {
            foreach (
                ChangeModel<Connection> change in
                    executor.GetChanges<Connection>(chg => !chg.IsDeleted && connectPredicate(chg.Id)))
            {
                Connection currentConnection = change.NewObject;
                // The provider is fetched on each pass because earlier commands in the loop change
                // the executor's state.
                Func<Layer2Id, CoreObject> dataProvider = executor.GetDataProviderMethod();
                ProcessConnection(executor, currentConnection, dataProvider);
                // Collected after processing, so the connection is never matched against its own
                // points.
                CollectPoints(change.NewObject);
            }
        }


        /// <summary>
        ///     ProcessConnections previously executed and updated connections.
        ///     Connects all found pin bases, bus entry endpoints and net labels to connections.
        /// </summary>
        /// <param name="executor"><see cref="CommandExecutor"/> that process objects.</param>
        /// <param name="connection">Connection to process.</param>
        /// <param name="dataProvider"><see cref="IObjectProvider.GetDataProviderMethod"/></param>
        private void ProcessConnection(CommandExecutor executor, Connection connection,
            Func<Layer2Id, CoreObject> dataProvider)
        {
            // Pin connects are deferred and run after the loop. Label and directive connects run
            // immediately.
            var cmds = new List<Command>();
            foreach (Junction oneJunction in connection.GetUniqueJunctions())
            {
                foreach (PinBase pinBase in surface.GetObjects<PinBase>(oneJunction.Location, dataProvider))
                {
                    // never connect net to bus and bus to net, because this established by mandatory bus entry
                    if (connection.GetConnectionType() == ConnectionType.eBus && pinBase is BusEntryEndpoint)
                        continue;

                    if (IsConnectionAllowed(pinBase, connection))
                    {
                        cmds.Add(CommandsFactory.Instance.GetConnectCommand
                            <PinBase, Connection>(pinBase.Id, connection.Id));
                    }

                    // This is called for every pin base found, even when the type rule blocks the
                    // connect.
                    ConnectionsArraysManager.RestoreConnectionFromPinBase(pinBase);
                }
            }

            foreach (Segment segment in connection.GetSegments(false))
            {
                // true includes segment interiors as well as ends.
                foreach (PinBase overlappedPinBase in surface.GetObjects<PinBase>(segment, dataProvider, true))
                {
                    // never connect net to bus and bus to net, because this established by mandatory bus entry
                    if (overlappedPinBase is BusEntryEndpoint)
                        continue;

                    if (IsConnectionAllowed(overlappedPinBase, connection)) 
                    { 
                        cmds.Add(CommandsFactory.Instance.GetConnectCommand<PinBase, Connection>(
                            overlappedPinBase.Id, connection.Id));
                    }

                    ConnectionsArraysManager.RestoreConnectionFromPinBase(overlappedPinBase);
                    AnalyzeConnectionBetweenPinBaseAndSegment(overlappedPinBase, connection,
                        segment.GetJunction1().Id, segment.GetJunction2().Id);
                }

                // Only buses join entry endpoints lying on their segments.
                if (connection.GetConnectionType() == ConnectionType.eBus)
                {
                    foreach (BusEntryEndpoint overlappedPinBase in
                        surface.GetObjects<BusEntryEndpoint>(segment, dataProvider, false))
                    {
                        cmds.Add(CommandsFactory.Instance.GetConnectCommand<BusEntryEndpoint, Bus>(
                            overlappedPinBase.Id, connection.Id));
                    }
                }

                foreach (NetLabel netLabel in surface.GetObjects<NetLabel>(segment, dataProvider, false))
                {
                    executor.ExecuteCommand(
                        CommandsFactory.Instance.GetConnectCommand<NetLabel, Connection>(netLabel.Id,
                            connection.Id));
                }

                foreach (DirectiveObject directiveObject in surface.GetObjects<DirectiveObject>(segment, dataProvider, false))
                {
                    executor.ExecuteCommand(
                        CommandsFactory.Instance.GetConnectCommand<Design.DirectiveObject, Connection>(
                            directiveObject.Id, connection.Id));
                }

            }
            foreach (Command cmd in cmds)
            {
                executor.ExecuteCommand(cmd);
            }

        }


        /// <summary> Analyzes and collects pin base points that are located in the middle of the connection segments. </summary>
        /// <param name="pinBase"> Pin base that might be overlapping any connection. </param>
        /// <param name="connection"> Connection that is checked to be connected. </param>
        /// <param name="segmentJunction1Id"> First junction of the overlapped segment. </param>
        /// <param name="segmentJunction2Id"> Second junction of the overlapped segment. </param>
        private void AnalyzeConnectionBetweenPinBaseAndSegment(PinBase pinBase, Connection connection,
            Layer2Id segmentJunction1Id, Layer2Id segmentJunction2Id)
        {
            // Entries and entry endpoints never create mid-segment array points.
            if (pinBase is BasicEntry || pinBase is BusEntryEndpoint)
            {
                return;
            }

            bool isAllowJoinablePoints;
            PartBase owner = pinBase.OwnerObject;
            // Cross-sheet connectors, power objects, and non-pin bases on a harness may join any
            // segment. The rest need matching array types.
            if (owner is CrossSheetConnector || owner is PowerObject
                                             || (!(pinBase is Pin) && connection is SignalHarness))
            {
                isAllowJoinablePoints = true;
            }
            else
            {
                ConnectionsArrayType type = ConnectionsArraysManagerUtils.DefineType(pinBase, null, out Layer2Id _);
                ConnectionsArrayType secondType = ConnectionsArraysManagerUtils.DefineType(connection);
                isAllowJoinablePoints = type == secondType;
            }

            if (isAllowJoinablePoints
                && TryGetSegmentJunctionToUse(connection, segmentJunction1Id, true, out Junction firstJunction)
                && TryGetSegmentJunctionToUse(connection, segmentJunction2Id, false, out Junction secondJunction))
            {
                ConnectionsArraysManager.AddOrUpdateConnectionsFromTheMiddleOfConnectionSegment(connection,
                    firstJunction.Id, secondJunction.Id, pinBase.Location, pinBase.Id);
            }
        }


        /// <summary> Finds the nearest segment junction that is not an auto junction. </summary>
        /// <param name="connection"> Connection that holds the segment. </param>
        /// <param name="segmentJunctionId"> Junction of the segment to start from. </param>
        /// <param name="isFirstJunction"> Searches backwards when true; otherwise forwards. </param>
        /// <param name="segmentJunctionToUse"> Found junction. </param>
        /// <returns> true if a junction was found; otherwise false. </returns>
        private bool TryGetSegmentJunctionToUse(Connection connection, Layer2Id segmentJunctionId,
            bool isFirstJunction, out Junction segmentJunctionToUse)
        {
            segmentJunctionToUse = connection.GetJunction(segmentJunctionId);
            // Walks along the connection past auto junctions. It returns false when it runs off
            // the end, which happens when null is reached.
            while (segmentJunctionToUse is AutoJunction)
            {
                segmentJunctionToUse = isFirstJunction
                    ? connection.GetJunctionPreviousTo(segmentJunctionToUse.Id)
                    : connection.GetJunctionNextTo(segmentJunctionToUse.Id);
            }

            return segmentJunctionToUse != null;
        }
        

        private void ProcessNetLabels(CommandExecutor executor, Func<Layer2Id, bool> connectPredicate)
        {
            foreach (
                ChangeModel<NetLabel> change in
                    executor.GetChanges<NetLabel>(chg => !chg.IsDeleted && connectPredicate(chg.Id)))
            {
                NetLabel currentNetLabel = change.NewObject;
                Func<Layer2Id, CoreObject> dataProvider = executor.GetDataProviderMethod();
                // false: only the segment ends count, not the interior. This is the same rule the
                // directive pass uses below.
                foreach ((Connection connection, Layer2Id _, Layer2Id _) in surface.GetSections<Connection>(currentNetLabel.Location, dataProvider, false))
                {
                    executor.ExecuteCommand(
                        CommandsFactory.Instance.GetConnectCommand<NetLabel, Connection>(currentNetLabel.Id,
                            connection.Id));
                }

                CollectPoints(change.NewObject);
            }
        }


        private void ProcessDirectiveObjects(CommandExecutor executor, Func<Layer2Id, bool> connectPredicate)
        {
            foreach (ChangeModel<Design.DirectiveObject> change in
                executor.GetChanges<Design.DirectiveObject>(chg => !chg.IsDeleted && connectPredicate(chg.Id)))
            {
                Design.DirectiveObject currentDirectiveObject = change.NewObject;
                foreach ((Connection connection, Layer2Id _, Layer2Id _) in surface.GetSections<Connection>(currentDirectiveObject.Location, executor.GetDataProviderMethod(), false))
                {
                    executor.ExecuteCommand(
                        CommandsFactory.Instance.GetConnectCommand<Design.DirectiveObject, Connection>(
                            currentDirectiveObject.Id, connection.Id));
                }

                CollectPoints(change.NewObject);
            }
        }


        /// <summary>
        ///     1. Links blanket to all connections that are part of blanket.
        ///     2. Links blanket to all directive objects located on the blanket sections by their connections.
        /// </summary>
        /// <param name="executor"><see cref="CommandExecutor"/> that process objects</param>
        /// <param name="connectPredicate"></param>
        /// <param name="schematic"></param>
        private void ProcessBlankets(CommandExecutor executor, Func<Layer2Id, bool> connectPredicate, SchematicData schematic)
        {
            // Returns early when the sheet has no blankets, so none of the passes below run.
            List<Blanket> allBlankets = GetAllBlankets(executor, schematic).ToList();
            if (allBlankets.Count == 0)
            {
                return;
            }

            Func<Layer2Id, CoreObject> dataProvider = executor.GetDataProviderMethod();

            // Process connections that are part of the blankets.

            foreach (
                ChangeModel<Connection> change in
                    executor.GetChanges<Connection>(chg => !chg.IsDeleted))
            {
                Connection currentConnection = change.NewObject;
                foreach (Blanket blanket in allBlankets)
                {
                    // A connection in the blanket is connected to it. A connection that no longer
                    // fits loses a link it had earlier. The empty ids leave every other part of
                    // the disconnect unset.
                    if (ConnectionUtils.IsConnectionPartOfBlanket(currentConnection, blanket, dataProvider))
                    {
                        executor.ExecuteCommand(
                            CommandsFactory.Instance.GetConnectCommand<Blanket, Connection>(blanket.Id,
                                currentConnection.Id));
                    }
                    else if (currentConnection.GetBlanketsIds().Contains(blanket.Id))
                    {
                        executor.ExecuteCommand(CommandsFactory.Instance.GetBlanketDisconnectCommand(blanket.Id, Layer2Id.Empty, currentConnection.Id, Layer2Id.Empty, Layer2Id.Empty));
                    }
                }
            }

            // Process directive objects located on the blanket sections.
            foreach (
                ChangeModel<DirectiveObject> change in
                    executor.GetChanges<DirectiveObject>(chg => !chg.IsDeleted && connectPredicate(chg.Id)))
            {
                DirectiveObject currentDirectiveObject = change.NewObject;
                foreach (Blanket blanket in allBlankets)
                {
                    if (blanket.DoesPointLieOnBlanketSection(currentDirectiveObject.Location, ProximityDelta))
                    {
                        executor.ExecuteCommand(
                            CommandsFactory.Instance
                                .GetConnectCommand<Blanket, DirectiveObject>(blanket.Id,
                                    currentDirectiveObject.Id));
                    }
                }
            }

            // Process parts that are located on the blanket sections.
            foreach (
                ChangeModel<Part> change in
                    executor.GetChanges<Part>(chg => !chg.IsDeleted && connectPredicate(chg.Id)))
            {
                Part currentPart = change.NewObject;
                foreach (Blanket blanket in allBlankets)
                {
                    if (PartUtils.IsPartBasePartOfBlanket(currentPart, blanket))
                    {
                        executor.ExecuteCommand(
                            CommandsFactory.Instance
                                .GetConnectCommand<Blanket, Part>(blanket.Id,
                                    currentPart.Id));
                    }
                }
            }

            // Process sheet symbols that are located on the blanket sections.
            foreach (
                ChangeModel<SheetSymbol> change in
                    executor.GetChanges<SheetSymbol>(chg => !chg.IsDeleted && connectPredicate(chg.Id)))
            {
                SheetSymbol currentSheetSymbol = change.NewObject;
                foreach (Blanket blanket in allBlankets)
                {
                    if (PartUtils.IsPartBasePartOfBlanket(currentSheetSymbol, blanket))
                    {
                        executor.ExecuteCommand(
                            CommandsFactory.Instance
                                .GetConnectCommand<Blanket, SheetSymbol>(blanket.Id,
                                    currentSheetSymbol.Id));
                    }
                }
            }

            // Process new or updated blankets
            foreach (
                ChangeModel<Blanket> change in
                    executor.GetChanges<Blanket>(chg => !chg.IsDeleted && connectPredicate(chg.Id)))
            {
                Blanket currentBlanket = change.NewObject;
                // A new or updated blanket is checked against every object in the schematic, not
                // only changed ones, because a moved blanket can cover objects that were not
                // edited.
                foreach (DirectiveObject oneDirectiveObject in schematic
                    .GetObjectsByType<DirectiveObject>())
                {
                    if (!currentBlanket.DoesPointLieOnBlanketSection(oneDirectiveObject.Location, ProximityDelta))
                        continue;
                    executor.ExecuteCommand(
                        CommandsFactory.Instance
                            .GetConnectCommand<Blanket, DirectiveObject>(currentBlanket.Id,
                                oneDirectiveObject.Id));
                }


                foreach (Connection oneConnection in schematic.GetObjectsByType<Connection>())
                {
                    if (ConnectionUtils.IsConnectionPartOfBlanket(oneConnection, currentBlanket, dataProvider))
                    {
                        executor.ExecuteCommand(
                            CommandsFactory.Instance.GetConnectCommand<Blanket, Connection>(currentBlanket.Id,
                                oneConnection.Id));
                    }
                }

                foreach (Part part in schematic.GetObjectsByType<Part>())
                {
                    if (PartUtils.IsPartBasePartOfBlanket(part, currentBlanket))
                    {
                        executor.ExecuteCommand(
                            CommandsFactory.Instance
                                .GetConnectCommand<Blanket, Part>(currentBlanket.Id,
                                    part.Id));
                    }
                }

                foreach (SheetSymbol sheetSymbol in schematic.GetObjectsByType<SheetSymbol>())
                {
                    if (PartUtils.IsPartBasePartOfBlanket(sheetSymbol, currentBlanket))
                    {
                        executor.ExecuteCommand(
                            CommandsFactory.Instance
                                .GetConnectCommand<Blanket, SheetSymbol>(currentBlanket.Id,
                                    sheetSymbol.Id));
                    }
                }
            }
        }

        private IEnumerable<Blanket> GetAllBlankets(CommandExecutor executor, SchematicData schematic)
        {
            HashSet<Layer2Id> collected = new HashSet<Layer2Id>();
            // Objects from the executor come first and take precedence. Their ids are recorded,
            // deleted ones included, so stale or deleted schematic copies are skipped below.
            foreach (Blanket blanket in GetAllObjectsFromExecutor<Blanket>(executor, collected))
            {
                yield return blanket;
            }

            foreach (Blanket blanket in schematic.GetBlankets())
            {
                if (!collected.Contains(blanket.Id))
                    yield return blanket;
            }
        }

        private IEnumerable<T> GetAllObjects<T>(CommandExecutor executor, SchematicData schematic) where T: SchematicObject
        {
            HashSet<Layer2Id> collected = new HashSet<Layer2Id>();
            foreach (T obj in GetAllObjectsFromExecutor<T>(executor, collected))
            {
                yield return obj;
            }

            foreach (T obj in schematic.GetObjectsByType<T>())
            {
                if (!collected.Contains(obj.Id))
                    yield return obj;
            }
        }

        private IEnumerable<T> GetAllObjectsFromExecutor<T>(CommandExecutor executor, HashSet<Layer2Id> collected) where T: SchematicObject
        {
            // Every change is recorded as seen, but only non-deleted objects are yielded.
            foreach (ChangeModel<T> changeModel in executor.GetChanges<T>(_ => true))
            {
                collected.Add(changeModel.Id);
                if (!changeModel.IsDeleted)
                {
                    yield return changeModel.NewObject;
                }
            }
        }


        /// <summary> Finishes connecting process. Populate global changes to the executor. </summary>
        public void FinishConnectingProcess(CommandExecutor executor)
        {
            ConnectionsArraysManager.FinishChangingProcess(executor);
        }


        /// <summary>
        ///     Sets display system.
        /// </summary>
        /// <param name="displaySystem">
        ///     <see cref="Rt_Schematic.TUnitSystem">Unit system</see>
        /// </param>
        public void SetDisplaySystem(Rt_Schematic.TUnitSystem displaySystem)
        {
            ProximityDelta = displaySystem.GetConnectivityTolerance();
            surface.SetProximityDelta(ProximityDelta);
        }


        /// <summary>
        ///     Sets sheet size by checking schematic data bounding box to satisfy all coordinates in a user-defined sheet.
        /// </summary>
        /// <param name="sheetSizeX">Current sheet size x</param>
        /// <param name="sheetSizeY">Current sheet size y</param>
        /// <param name="displaySystem">
        ///     <see cref="Rt_Schematic.TUnitSystem">Unit system</see>
        /// </param>
        /// <param name="dataBox">Schematic data bounding box</param>
        public void SetSheetSize(int sheetSizeX, int sheetSizeY, Rt_Schematic.TUnitSystem displaySystem,
            Box2 dataBox)
        {
            // A sheet smaller than the data is replaced by twice the data extent. For example,
            // sheet 1000 with data max 1500 gives 3000. A sheet that already fits is kept.
            int schSizeX = sheetSizeX >= dataBox.Max.X ? sheetSizeX : dataBox.Max.X * 2;
            int schSizeY = sheetSizeY >= dataBox.Max.Y ? sheetSizeY : dataBox.Max.Y * 2;
            // A new surface drops all collected points. The caller has to collect them again.
            surface = new SchSurfaceObjects(schSizeX, schSizeY);
            // Must follow creation of the surface, because this pushes the tolerance into it.
            SetDisplaySystem(displaySystem);
        }

        
        /// <summary>
        /// Collects points of schematic objects - connections, parts, net labels and directive objects
        /// </summary>
        /// <param name="schematicObjects">Schematic objects to collect points of</param>
        public void CollectPoints(IEnumerable<SchematicObject> schematicObjects)
        {
            // Bulk collection runs as its own changing process. It finishes with no executor, so
            // no commands are issued.
            ConnectionsArraysManager.InitChangingProcess();

            // Types not listed, such as blankets, are ignored.
            foreach (object obj in schematicObjects)
            {
                switch (obj)
                {
                    case Connection connection:
                        CollectPoints(connection);
                        break;
                    case PartBase partBase:
                        CollectPoints(partBase);
                        break;
                    case NetLabel netLabel:
                        CollectPoints(netLabel);
                        break;
                    case Design.DirectiveObject directiveObject:
                        CollectPoints(directiveObject);
                        break;
                }
            }

            ConnectionsArraysManager.FinishChangingProcess(null);
        }


        /// <summary>
        /// Resets the content. Clears surface objects and connections arrays;
        /// Collects points of the given schematic objects
        /// </summary>
        public void ResetContent(IEnumerable<SchematicObject> schematicObjects)
        {
            // The surface and the arrays are both cleared before the rebuild, so they start from
            // the same empty state.
            surface.Clear();
            ConnectionsArraysManager.ClearArrays();
            CollectPoints(schematicObjects);
        }


        /// <summary>
        /// Determines whether the schematic is compiled with old connectivity engine.
        /// </summary>
        /// <param name="schematic">
        /// <see cref="SchematicData"/> to determine
        /// </param>
        /// <returns>
        /// <code>true</code> if the schematic was of old kind; otherwise <code>false</code>
        /// </returns>
        public bool IsSchematicOfOldKind(SchematicData schematic)
        {
            Func<Layer2Id, CoreObject> dataProvider = schematic.GetCoreObject;
            foreach (Connection connection in schematic.GetObjectsByType<Connection>())
            {
                foreach (Segment segment in connection.GetSegments(false))
                {
                    // Pin bases, or connections of the same type, that lie on a segment interior
                    // mark the old kind of schematic. This engine expects those to meet at
                    // junctions.
                    if (surface.GetObjects<PinBase>(segment, dataProvider, true).Any())
                        return true;

                    switch (connection.GetConnectionType())
                    {
                        case ConnectionType.eNet:
                            if (surface.GetObjects<Net>(segment, dataProvider, true)
                                .Any())
                                return true;
                            break;
                        case ConnectionType.eBus:
                            if (surface.GetObjects<Bus>(segment, dataProvider, true)
                                .Any())
                                return true;
                            break;
                        case ConnectionType.eSignalHarness:
                            if (surface.GetObjects<SignalHarness>(segment, dataProvider, true)
                                .Any())
                                return true;
                            break;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// When the schematic objects are copied using scrap compiler (copy &lt;==&gt; paste)
        /// the compiled changes have to be populated externally because still the common design data are not loaded. 
        /// </summary>
        public void FinalizeScrapCompile()
        {
            // True hands the compiled changes to outside code, because the design data is not
            // loaded during a scrap compile.
            ConnectionsArraysManager.PopulateChangesExternally(true);
        }


        /// <summary>
        /// Gets all objects of required type that lie on specified location
        /// </summary>
        /// <typeparam name="T">The type of returned objects</typeparam>
        /// <param name="location">The location</param>
        /// <param name="dataProvider">The data provider</param>
        /// <returns>List of objects of required type that lie on specified locations</returns>
        public IEnumerable<T> GetObjects<T>(Point location, Func<Layer2Id, CoreObject> dataProvider)
            where T : CoreObject
        {
            return this.surface.GetObjects<T>(location, dataProvider);
        }
    }
}
