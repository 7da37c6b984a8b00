/*
 * Tracks wire and bus connection points for one schematic, indexed by location, and sends
 * per-location summaries (entry count, largest line width, manual-junction flag) to the owning
 * sheet's connection arrays. Edits go through a changing process. InitChangingProcess opens it and
 * snapshots the current location maps, the Add/Remove methods queue or drop entries, and
 * FinishChangingProcess commits the queue, recalculates types and manual-junction flags, builds
 * the summaries and publishes them. Outside that process every Add/Remove call does nothing.
 * Publishing runs at once on the main thread or is posted to it. A lock guards the pending
 * summaries and snapshots, which the first publication to read them takes and clears.
 */
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.Interfaces;
using Melnotro.Sch.Interfaces.Core;
using Melnotro.Sch.Layer2Base;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using NLog;
using RT_SchDataModel;
using rt_basic;
using SCHInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Melnotro.Sch.Core.DesignUtils.ConnectionsArrays
{
    public class ConnectionsArraysManager : IConnectionsArraysManager
    {
        /// <summary>
        /// Committed entries, keyed by location and split by ConnectionsArrayType. The number of
        /// entries at a point becomes the count sent to the sheet.
        /// </summary>
        private readonly MultiMap<Point, ConnectionInfo> wireConnectionsInLocationMap = new MultiMap<Point, ConnectionInfo>();
        private readonly MultiMap<Point, ConnectionInfo> busConnectionsInLocationMap = new MultiMap<Point, ConnectionInfo>();

        /// <summary>
        /// Reverse index from an owning connection or pin to its committed entries, so the owner's
        /// entries can be removed from the location maps without a search.
        /// </summary>
        private readonly MultiMap<Layer2Id, ConnectionInfo> objectIdToOwnedConnectionsMap = new MultiMap<Layer2Id, ConnectionInfo>();
        /// <summary>
        /// Reverse index from an associated object (such as a harness, or the object splitting a
        /// segment) to the committed entries that depend on it.
        /// </summary>
        private readonly MultiMap<Layer2Id, ConnectionInfo> objectIdToAssociatedConnectionsMap = new MultiMap<Layer2Id, ConnectionInfo>();

        private readonly SchematicData schematic;

        /// <summary>
        /// Entries queued during a changing process, keyed by owner id. A non-null value is what
        /// marks the process as open.
        /// </summary>
        private MultiMap<Layer2Id, ConnectionInfo> changedConnectionsMap;

        #region Populate fields
        /// <summary>
        /// Summaries built by FinishChangingProcess and waiting for PopulateChangesExternally. A
        /// non-null value means a publication is still pending.
        /// </summary>
        private IReadOnlyList<(TLocation, int, Rt_Schematic.TSize, bool)> wireConnectionsDetails;
        private IReadOnlyList<(TLocation, int, Rt_Schematic.TSize, bool)> busConnectionsDetails;

        /// <summary>
        /// Location maps as they were before the pending changes.
        /// CollectCoreObjectsToBeInvalidatedIds compares them against the new summaries.
        /// </summary>
        private MultiMap<Point, ConnectionInfo> previousWireConnectionsInLocationMap;
        private MultiMap<Point, ConnectionInfo> previousBusConnectionsInLocationMap;

        /// <summary>
        /// Shared placeholder used instead of copying an empty map. It is never written to.
        /// </summary>
        private static readonly MultiMap<Point, ConnectionInfo> EmptyConnectionsInLocationMap = new MultiMap<Point, ConnectionInfo>();
        /// <summary>
        /// Guards the pending summaries and snapshots, which may be read by a later main-thread
        /// callback.
        /// </summary>
        private readonly object connectionsDetailsSyncObject = new object();
        #endregion

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public ConnectionsArraysManager(SchematicData schematic)
        {
            this.schematic = schematic;
        }

        /// <summary>
        /// Must be called before any Add/Remove call in a batch. Calling it again replaces any
        /// entries already queued but not finished.
        /// </summary>
        public void InitChangingProcess()
        {
            changedConnectionsMap = new MultiMap<Layer2Id, ConnectionInfo>();
            lock (connectionsDetailsSyncObject)
            {
                // Snapshots are taken only when none are pending. If an earlier batch has not been
                // published yet, the older snapshot is kept, so the comparison spans every batch
                // since the last publication.
                if (previousWireConnectionsInLocationMap == null &&
                    previousBusConnectionsInLocationMap == null)
                {
                    previousWireConnectionsInLocationMap = wireConnectionsInLocationMap.Count == 0 ? EmptyConnectionsInLocationMap : new MultiMap<Point, ConnectionInfo>(wireConnectionsInLocationMap);
                    previousBusConnectionsInLocationMap = busConnectionsInLocationMap.Count == 0 ? EmptyConnectionsInLocationMap : new MultiMap<Point, ConnectionInfo>(busConnectionsInLocationMap);
                }
            }
        }

        /// <summary>
        /// Queues entries for a wire or bus connection. Empty connections and manual junctions are
        /// skipped.
        /// </summary>
        public void AddConnectionsFromConnectionJunctions(Connection connection)
        {
            if (!InChangingProcess() || connection is IConnectionEmpty || connection is ManualJunction)
            {
                return;
            }

            CollectConnectionsDetails(connection, out var ownerObjectId, out var size, out var type);
            Junction previousJunction = null;
            // Walks consecutive junction pairs. For junctions A, B, C this queues entries at A and
            // B for segment A&B, then at B and C for segment B&C, so B gets one entry per segment
            // touching it.
            foreach (var junction in connection.GetJunctionsWithoutConsecutiveDuplicates(ignoreAutoJunctions: true))
            {
                if (previousJunction != null)
                {
                    var ownerSegmentId = GetOwnerSegmentId(previousJunction.Id, junction.Id);
                    changedConnectionsMap.AddIfNotExists(ownerObjectId, new ConnectionInfo(previousJunction.Location, ownerObjectId, ConnectionInfoOwnerObjectType.eConnection, isStartLocation: true, ownerSegmentId, size, type), out _);
                    changedConnectionsMap.AddIfNotExists(ownerObjectId, new ConnectionInfo(junction.Location, ownerObjectId, ConnectionInfoOwnerObjectType.eConnection, isStartLocation: true, ownerSegmentId, size, type), out _);
                }
                previousJunction = junction;
            }
        }

        /// <summary>
        /// Records a point inside a segment where another object touches it, so the point gets
        /// entries like a junction does.
        /// </summary>
        public void AddOrUpdateConnectionsFromTheMiddleOfConnectionSegment(Connection connection, Layer2Id segmentJunction1Id, Layer2Id segmentJunction2Id, 
            Point location, Layer2Id associatedObjectId)
        {
            if (!InChangingProcess())
            {
                return;
            }

            CollectConnectionsDetails(connection, out var ownerObjectId, out var size, out var type);
            var ownerSegmentId = GetOwnerSegmentId(segmentJunction1Id, segmentJunction2Id);
            // Two entries with different isStartLocation values are queued at the same location,
            // one for each half of the split segment. Both carry the associated object id so that
            // RemoveUpdateOrRestoreConnectionsByAssociatedObjectId can later remove them.
            AddOrUpdateConnectionFromTheMiddleOfConnectionSegment(ownerObjectId, new ConnectionInfo(location, ownerObjectId, ConnectionInfoOwnerObjectType.eConnection, isStartLocation: true, ownerSegmentId, size, type), associatedObjectId);
            AddOrUpdateConnectionFromTheMiddleOfConnectionSegment(ownerObjectId, new ConnectionInfo(location, ownerObjectId, ConnectionInfoOwnerObjectType.eConnection, isStartLocation: false, ownerSegmentId, size, type), associatedObjectId);
        }

        private void CollectConnectionsDetails(Connection connection, out Layer2Id ownerObjectId, out Rt_Schematic.TSize size, out ConnectionsArrayType type)
        {
            ownerObjectId = connection.Id;
            size = connection.LineWidth;
            type = ConnectionsArraysManagerUtils.DefineType(connection);
        }

        /// <summary>
        /// Builds the segment id as "first&amp;second" from the two junction ids in the order
        /// given.
        /// </summary>
        private Layer2Id GetOwnerSegmentId(Layer2Id segmentJunction1Id, Layer2Id segmentJunction2Id)
        {
            return new Layer2Id($"{segmentJunction1Id}&{segmentJunction2Id}");
        }

        /// <summary>
        /// If an equal entry is already queued, the associated id is added to that existing
        /// instance instead of the new one. This keeps one entry per segment half that gathers
        /// every object touching it there.
        /// </summary>
        private void AddOrUpdateConnectionFromTheMiddleOfConnectionSegment(Layer2Id ownerObjectId, ConnectionInfo changedConnection, Layer2Id associatedObjectId)
        {
            if (!changedConnectionsMap.AddIfNotExists(ownerObjectId, changedConnection, out var index))
            {
                changedConnection = changedConnectionsMap[ownerObjectId][index];
            }
            changedConnection.AddAssociatedObjectId(associatedObjectId);
        }

        /// <summary>
        /// Queues one entry at the pin's location. Bus entry endpoints are skipped. The type is
        /// checked later in AdjustChanges.
        /// </summary>
        public void AddConnectionFromPinBase(PinBase pinBase)
        {
            if (!InChangingProcess() || pinBase is BusEntryEndpoint)
            {
                return;
            }
            Layer2Id ownerObjectId = pinBase.Id;
            changedConnectionsMap.AddIfNotExists(ownerObjectId, new ConnectionInfo(pinBase.Location, ownerObjectId, ConnectionInfoOwnerObjectType.ePinBase), out _);
        }

        /// <summary>
        /// Drops the pin's committed entries and queues a fresh one, so its type and associations
        /// are recalculated on finish.
        /// </summary>
        public void RestoreConnectionFromPinBase(PinBase pinBase)
        {
            RemoveConnectionsByOwnerObjectId(pinBase.Id);
            AddConnectionFromPinBase(pinBase);
        }

        /// <summary>
        /// Removes committed entries only, from the location map for their type and from each
        /// associated-object index. It has no effect outside a changing process or for an owner
        /// with no committed entries.
        /// </summary>
        public void RemoveConnectionsByOwnerObjectId(Layer2Id ownerObjectId)
        {
            if (!InChangingProcess() || !objectIdToOwnedConnectionsMap.TryRemove(ownerObjectId, out var ownedConnections))
            {
                return;
            }

            foreach (var connectionInfo in ownedConnections)
            {
                switch (connectionInfo.Type)
                {
                    case ConnectionsArrayType.eWire:
                    {
                        wireConnectionsInLocationMap.Remove(connectionInfo.Location, connectionInfo);
                        break;
                    }
                    case ConnectionsArrayType.eBus:
                    {
                        busConnectionsInLocationMap.Remove(connectionInfo.Location, connectionInfo);
                        break;
                    }
                    default:
                    {
                        Logger.Error("ConnectionInfo without a correctly defined type detected in the ConnectionsArraysManager.");
                        break;
                    }
                }

                foreach (var associatedObjectId in connectionInfo.GetAssociatedObjectsIds())
                {
                    objectIdToAssociatedConnectionsMap.Remove(associatedObjectId, connectionInfo);
                }
            }
        }

        /// <summary>
        /// Runs when an associated object goes away. An entry still associated with other objects
        /// is kept. Otherwise it is removed from the committed maps.
        /// </summary>
        public void RemoveUpdateOrRestoreConnectionsByAssociatedObjectId(Layer2Id associatedObjectId)
        {
            if (!InChangingProcess() || !objectIdToAssociatedConnectionsMap.TryRemove(associatedObjectId, out var associatedConnections))
            {
                return;
            }

            foreach (var connectionInfo in associatedConnections) 
            {
                connectionInfo.RemoveAssociatedObjectId(associatedObjectId);
                // Example: a segment split point associated with objects X and Y stays when X is
                // removed, and goes only when Y is removed too.
                if (connectionInfo.HasAnyAssociatedObjects())
                {
                    continue;
                }
                switch (connectionInfo.Type)
                {
                    case ConnectionsArrayType.eWire:
                    {
                        wireConnectionsInLocationMap.Remove(connectionInfo.Location, connectionInfo);
                        break;
                    }
                    case ConnectionsArrayType.eBus:
                    {
                        busConnectionsInLocationMap.Remove(connectionInfo.Location, connectionInfo);
                        break;
                    }
                    default:
                    {
                        Logger.Error("ConnectionInfo without a correctly defined type detected in the ConnectionsArraysManager.");
                        break;
                    }
                }
                // The entry is also taken out of its owner's list, so a later
                // RemoveConnectionsByOwnerObjectId does not try to remove it again.
                objectIdToOwnedConnectionsMap.Remove(connectionInfo.OwnerObjectId, connectionInfo);
                // A pin's own entry must survive losing its association, so a plain entry with no
                // associations is queued for it again.
                if (connectionInfo.OwnerObjectType == ConnectionInfoOwnerObjectType.ePinBase)
                {
                    changedConnectionsMap.AddIfNotExists(connectionInfo.OwnerObjectId, 
                        new ConnectionInfo(connectionInfo.Location, connectionInfo.OwnerObjectId, ConnectionInfoOwnerObjectType.ePinBase), 
                        out _);
                }
            }
        }

        /// <summary>
        /// Commits the queued entries, then publishes. The order matters: types are adjusted before
        /// entries are placed into wire or bus maps, and manual-junction flags are set before
        /// summaries read them.
        /// </summary>
        public void FinishChangingProcess(Editor.CommandExecutor executor = null)
        {
            if (!InChangingProcess())
            {
                return;
            }

            // The executor's provider is preferred, presumably because it resolves objects as the
            // running command sees them. Otherwise the schematic is queried directly.
            var dataProvider = executor?.GetDataProviderMethod() ?? new Func<Layer2Id, CoreObject>(schematic.GetCoreObject);
            AdjustChanges(dataProvider);
            PopulateChangesInternally();
            UpdateIsManualJunctionStates(executor);
            RegisterConnectionsDetailsToPopulate(out var wereOtherNotPopulatedYet);

            // On the main thread the sheet is updated synchronously. Otherwise publishing is
            // posted to the main context.
            if (IoCProvider.Resolve<ISynchronizationContext>().IsMainThread())
            {
                PopulateChangesExternally(delayedPopulation: false);
            }
            else if (!wereOtherNotPopulatedYet)
            {
                // No task is started when summaries were already pending, because the task
                // scheduled earlier will read the newest ones under the lock.
                Task.Run(() =>
                {
                    ContextSwitcher.MainContextSync(() =>
                    {
                        PopulateChangesExternally(delayedPopulation: true);
                    });
                });
            }

            // Closes the process, so further Add/Remove calls do nothing until the next
            // InitChangingProcess.
            changedConnectionsMap = null;
        }

        /// <summary>
        /// Recalculates the type of queued wire entries owned by pins, which may really be bus or
        /// harness connections, and records the harness they attach to.
        /// </summary>
        private void AdjustChanges(Func<Layer2Id, CoreObject> dataProvider)
        {
            // Copied into a list because RestoreConnectionFromPinBase adds to
            // changedConnectionsMap during the loop. Entries added that way are not visited, so
            // their type is set directly below.
            var allChangedConnections = changedConnectionsMap.Values.SelectMany(changedConnection => changedConnection).ToList();
            foreach (var changedConnection in allChangedConnections)
            {
                if (changedConnection.Type != ConnectionsArrayType.eWire)
                {
                    continue;
                }
                // Only pin-owned entries are reclassified. Entries owned by connections keep the
                // type from ConnectionsArraysManagerUtils.DefineType(Connection).
                if (dataProvider.Invoke(changedConnection.OwnerObjectId) is not PinBase pinBase)
                {
                    continue;
                }
                changedConnection.Type = ConnectionsArraysManagerUtils.DefineType(pinBase, dataProvider, out var associatedObjectId);
                bool hasAssociatedObjectId = (associatedObjectId != Layer2Id.Empty);
                if (hasAssociatedObjectId) 
                {
                    changedConnection.AddAssociatedObjectId(associatedObjectId);
                }
                // Both pins of a port must agree. If the counterpart has nothing queued, its entry
                // is rebuilt and given the same type and association.
                if (pinBase.OwnerObject is Port port)
                {
                    var counterpartPin = port.GetPin1().Id == pinBase.Id ? port.GetPin2() : port.GetPin1();
                    // A counterpart that is already queued is visited in its own iteration of this
                    // loop.
                    if (changedConnectionsMap.Contains(counterpartPin.Id)) 
                    {
                        continue;
                    }
                    RestoreConnectionFromPinBase(counterpartPin);
                    // First is the entry just queued by AddConnectionFromPinBase, the only one for
                    // that owner.
                    var changedConnectionForCounterpartPin = changedConnectionsMap[counterpartPin.Id].First();
                    changedConnectionForCounterpartPin.Type = changedConnection.Type;
                    if (hasAssociatedObjectId)
                    {
                        changedConnectionForCounterpartPin.AddAssociatedObjectId(associatedObjectId);
                    }
                }
            }
        }

        /// <summary>
        /// Moves queued entries into the committed location maps and indexes them. Entries with an
        /// undefined type are logged and not stored.
        /// </summary>
        private void PopulateChangesInternally()
        {
            var allChangedConnections = changedConnectionsMap.Values.SelectMany(changedConnection => changedConnection);
            foreach (var changedConnection in allChangedConnections)
            {
                switch (changedConnection.Type)
                {
                    case ConnectionsArrayType.eWire:
                    {
                        // A new entry is indexed by owner and by every associated id.
                        if (wireConnectionsInLocationMap.AddIfNotExists(changedConnection.Location, changedConnection, out var index))
                        {
                            AddConnectionToChangedConnectionMaps();
                        }
                        else if (changedConnection.HasAnyAssociatedObjects()) 
                        {
                            // An equal entry already exists at the location, so the new
                            // associations are merged into it and it is indexed under each one.
                            // The queued instance is then discarded.
                            UpdateExistingConnectionInLocation(wireConnectionsInLocationMap[changedConnection.Location][index]);
                        }
                        break;
                    }
                    case ConnectionsArrayType.eBus:
                    {
                        if (busConnectionsInLocationMap.AddIfNotExists(changedConnection.Location, changedConnection, out var index))
                        {
                            AddConnectionToChangedConnectionMaps();
                        }
                        else if (changedConnection.HasAnyAssociatedObjects()) 
                        {
                            UpdateExistingConnectionInLocation(busConnectionsInLocationMap[changedConnection.Location][index]);
                        }
                        break;
                    }
                    default:
                    {
                        Logger.Error("ConnectionInfo without a correctly defined type detected in the ConnectionsArraysManager.");
                        break;
                    }
                }

                void AddConnectionToChangedConnectionMaps()
                {
                    objectIdToOwnedConnectionsMap.Add(changedConnection.OwnerObjectId, changedConnection);
                    foreach (var associatedObjectId in changedConnection.GetAssociatedObjectsIds())
                    {
                        objectIdToAssociatedConnectionsMap.Add(associatedObjectId, changedConnection);
                    }
                }

                void UpdateExistingConnectionInLocation(ConnectionInfo existingConnectionInLocation)
                {
                    foreach (var associatedObjectId in changedConnection.GetAssociatedObjectsIds())
                    {
                        existingConnectionInLocation.AddAssociatedObjectId(associatedObjectId);
                        objectIdToAssociatedConnectionsMap.AddIfNotExists(associatedObjectId, existingConnectionInLocation, out _);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the IsManualJunction flag on wire entries. It is cleared at old locations of
        /// changed or removed manual junctions and set at locations of added or changed ones. Bus
        /// entries are not touched.
        /// </summary>
        private void UpdateIsManualJunctionStates(Melnotro.Sch.Core.Editor.CommandExecutor executor)
        {
            List<Layer2Id> changedManualJunctionsIds = null;
            void AddChangedManualJunctionId(Layer2Id changedManualJunctionId) 
            {
                changedManualJunctionsIds ??= new List<Layer2Id>();
                if (!changedManualJunctionsIds.Contains(changedManualJunctionId)) 
                {
                    changedManualJunctionsIds.Add(changedManualJunctionId);
                }
            }
            if (executor != null) 
            {
                // Changes that are not additions clear the flag at the junction's old location.
                foreach (var change in executor.GetChanges<ManualJunction>(change => !change.IsAdded)) 
                {
                    AddChangedManualJunctionId(change.Id);
                    UpdateIsManualJunctionStates(change.OrgObject.Location, isManualJunction: false);
                }
                // These run after the clearing pass, so a junction edited in place, with the same
                // old and new location, ends up flagged true.
                foreach (var change in executor.GetChanges<ManualJunction>(change => !change.IsDeleted)) 
                {
                    AddChangedManualJunctionId(change.Id);
                    UpdateIsManualJunctionStates(change.NewObject.Location, isManualJunction: true);
                }
            }

            // Unchanged manual junctions are reapplied. This flags new wire entries at their
            // locations and restores a flag cleared because another junction shared the location.
            foreach (var manualJunction in schematic.GetObjectsByType<ManualJunction>())
            {
                if (changedManualJunctionsIds == null || !changedManualJunctionsIds.Contains(manualJunction.Id))
                {
                    UpdateIsManualJunctionStates(manualJunction.Location, isManualJunction: true);
                }
            }
        }

        /// <summary>
        /// Sets the flag on every wire entry at the location. Locations with no wire entry are
        /// ignored.
        /// </summary>
        private void UpdateIsManualJunctionStates(Point location, bool isManualJunction)
        {
            if (wireConnectionsInLocationMap.TryGetValue(location, out var connectionsInLocation)) 
            {
                foreach (var connectionInLocation in connectionsInLocation)
                {
                    connectionInLocation.IsManualJunction = isManualJunction;
                }
            }
        }

        /// <summary>
        /// Builds the summaries outside the lock and then swaps them in, overwriting any pending
        /// unpublished ones.
        /// </summary>
        private void RegisterConnectionsDetailsToPopulate(out bool wereOtherNotPopulatedYet)
        {
            var wireConnectionsDetails = CollectConnectionsDetailsToPopulate(wireConnectionsInLocationMap);
            var busConnectionsDetails = CollectConnectionsDetailsToPopulate(busConnectionsInLocationMap);
            lock (connectionsDetailsSyncObject)
            {
                // True when both previous summaries were still waiting for publication.
                wereOtherNotPopulatedYet = this.wireConnectionsDetails != null && this.busConnectionsDetails != null;
                this.wireConnectionsDetails = wireConnectionsDetails;
                this.busConnectionsDetails = busConnectionsDetails;
            }
        }

        /// <summary>
        /// One tuple per location: location, number of entries, largest size, and whether any entry
        /// is a manual junction.
        /// </summary>
        private IReadOnlyList<(TLocation, int, Rt_Schematic.TSize, bool)> CollectConnectionsDetailsToPopulate(MultiMap<Point, ConnectionInfo> connectionsInLocationMap)
        {
            var connectionsDetails = new List<(TLocation, int, Rt_Schematic.TSize, bool)>();
            foreach (var location in connectionsInLocationMap.Keys)
            {
                var connectionsInLocation = connectionsInLocationMap[location];
                // The size starts at eSize1 and rises to the largest entry size by enum order. For
                // example, entries of eSize1 and a larger size report the larger one.
                var size = Rt_Schematic.TSize.eSize1;
                var isManualJunction = false;
                foreach (var connection in connectionsInLocation)
                {
                    if (connection.Size > size)
                    {
                        size = connection.Size;
                    }
                    isManualJunction |= connection.IsManualJunction;
                }
                connectionsDetails.Add((location.ToLocation(), connectionsInLocation.Count, size, isManualJunction));
            }
            return connectionsDetails;
        }

        /// <summary>
        /// Takes the pending summaries and snapshots under the lock and clears them, so each
        /// registration is published once. A second call finds nulls and returns.
        /// </summary>
        public void PopulateChangesExternally(bool delayedPopulation)
        {
            IReadOnlyList<(TLocation, int, Rt_Schematic.TSize, bool)> wireConnectionsDetails;
            IReadOnlyList<(TLocation, int, Rt_Schematic.TSize, bool)> busConnectionsDetails;
            MultiMap<Point, ConnectionInfo> previousWireConnectionsInLocationMap;
            MultiMap<Point, ConnectionInfo> previousBusConnectionsInLocationMap;
            lock (connectionsDetailsSyncObject)
            {
                wireConnectionsDetails = this.wireConnectionsDetails;
                busConnectionsDetails = this.busConnectionsDetails;
                previousWireConnectionsInLocationMap = this.previousWireConnectionsInLocationMap;
                previousBusConnectionsInLocationMap = this.previousBusConnectionsInLocationMap;
                this.wireConnectionsDetails = null;
                this.busConnectionsDetails = null;
                this.previousWireConnectionsInLocationMap = null;
                this.previousBusConnectionsInLocationMap = null;
            }

            if (wireConnectionsDetails == null || busConnectionsDetails == null)
            {
                return;
            }

            if (schematic.SchData.GetOwner() is ISheet sheet)
            {
                PopulateChangesExternally((IConnectionsArrayExt)sheet.GetState_WireConnections(), wireConnectionsDetails, previousWireConnectionsInLocationMap ?? EmptyConnectionsInLocationMap);
                PopulateChangesExternally((IConnectionsArrayExt)sheet.GetState_BusConnections(), busConnectionsDetails, previousBusConnectionsInLocationMap ?? EmptyConnectionsInLocationMap);

                // A delayed run happens after the command has finished, so the sheet is asked for
                // a full update to show the new arrays.
                if (delayedPopulation)
                {
                    sheet.Notify_FullUpdate();
                }
            }
        }

        /// <summary>
        /// Replaces the sheet array's contents with the full summary list, then redraws objects
        /// whose connection points lost a junction.
        /// </summary>
        private void PopulateChangesExternally(IConnectionsArrayExt connectionsArray, 
            IReadOnlyList<(TLocation location, int count, Rt_Schematic.TSize size, bool isManualJunction)> connectionsDetails,
            MultiMap<Point, ConnectionInfo> previousConnectionsInLocationMap)
        {
            connectionsArray.UpdateConnections(connectionsDetails);
            foreach (var objectId in CollectCoreObjectsToBeInvalidatedIds(connectionsDetails, previousConnectionsInLocationMap))
            {
                if (schematic.GetCoreObject(objectId) is not CoreObject coreObject)
                {
                    continue;
                }
                // When the object itself carries no SchData, its owner's is used. Objects without
                // a graphical owner are skipped.
                if (coreObject is not IHasSchData hasSchData)
                {
                    hasSchData = coreObject.OwnerObject as IHasSchData;
                }
                if (hasSchData?.GetSchData()?.GetOwner() is not IGraphicalObject graphicalObject)
                {
                    continue;
                }
                graphicalObject.GraphicallyInvalidate();
            }
        }

        /// <summary>
        /// Returns owners of entries at locations that had three or more entries before and now
        /// have fewer. For example, a T-point going from 3 entries to 2 redraws all three previous
        /// owners. Only locations still present in the new summaries are compared.
        /// </summary>
        private IEnumerable<Layer2Id> CollectCoreObjectsToBeInvalidatedIds(
            IReadOnlyList<(TLocation location, int count, Rt_Schematic.TSize size, bool isManualJunction)> connectionsDetails,
            MultiMap<Point, ConnectionInfo> previousConnectionsInLocationMap)
        {
            if (previousConnectionsInLocationMap.Count == 0)
            {
                return Enumerable.Empty<Layer2Id>();
            }

            List<Layer2Id> objectIdsToBeInvalidated = null;
            foreach (var connectionDetails in connectionsDetails)
            {
                if (previousConnectionsInLocationMap.TryGetValue(connectionDetails.location.ToPoint(), out var connectionsFromPreviousValue) &&
                    connectionsFromPreviousValue.Count >= 3 &&
                    connectionDetails.count < 3)
                {
                    objectIdsToBeInvalidated ??= new List<Layer2Id>();
                    foreach (var connection in connectionsFromPreviousValue)
                    {
                        var ownerObjectId = connection.OwnerObjectId;
                        if (!objectIdsToBeInvalidated.Contains(ownerObjectId)) 
                        {
                            objectIdsToBeInvalidated.Add(ownerObjectId);
                        }
                    }
                }
            }

            return objectIdsToBeInvalidated ?? Enumerable.Empty<Layer2Id>();
        }

        /// <summary>
        /// True only between InitChangingProcess and FinishChangingProcess.
        /// </summary>
        private bool InChangingProcess()
        {
            return changedConnectionsMap != null;
        }

        /// <summary>
        /// Clears the committed maps and indexes only. Queued entries, snapshots and pending
        /// summaries are left as they are.
        /// </summary>
        public void ClearArrays()
        {
            wireConnectionsInLocationMap.Clear();
            busConnectionsInLocationMap.Clear();

            objectIdToOwnedConnectionsMap.Clear();
            objectIdToAssociatedConnectionsMap.Clear();
        }
    }
}
