/*
 * Groups the ids of connections of one ConnectionType and records connection points, the locations
 * where distinct connections meet. Points are matched by proximity: a location reuses the first
 * stored point that AreConnected accepts within proximityDelta, so nearby hits collapse into one
 * point. Connections and their attached objects are not held here; every query resolves ids
 * through a data-provider callback when it is enumerated, and ids that do not resolve to the
 * requested type are skipped. Add and RemoveConnection keep the id list and the points in step
 * when links merge or a connection leaves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;

namespace Melnotro.Sch.Core.Design
{
    public class ConnectionLink : CoreObject
    {
        public ConnectionType ConnectionsType { get; }
        
        /// <summary>
        /// Shared result for location queries that hit no point, handed out only as IReadOnlyList.
        /// </summary>
        private static readonly IReadOnlyList<Layer2Id> EmptyConnectionsIds = new List<Layer2Id>();
        
        /// <summary>
        /// Ids may repeat here, since AddConnection and Add append without checking.
        /// </summary>
        private readonly List<Layer2Id> connectionsIds = new List<Layer2Id>();
        /// <summary>
        /// RemoveConnectionFromConnectionPoints drops a point once it falls to exactly one id.
        /// </summary>
        private readonly List<ConnectionPoint> connectionPoints = new List<ConnectionPoint>();

        public ConnectionLink(Layer2Id id, ConnectionType connectionsType)
            : base(id)
        {
            ConnectionsType = connectionsType;
        }

        /// <summary>
        /// Lists copy references, so the copy holds the very same ConnectionPoint objects as the
        /// source and a change to a point shows in both links. The owner is set here because the
        /// base copy constructor leaves OwnerObject unset.
        /// </summary>
        public ConnectionLink(ConnectionLink connectionLink, CoreObject ownerObject)
            : base(connectionLink)
        {
            SetOwner(ownerObject);
            connectionsIds.AddRange(connectionLink.connectionsIds);
            connectionPoints.AddRange(connectionLink.connectionPoints);
            ConnectionsType = connectionLink.ConnectionsType;
        }

        /// <summary>
        /// Lazily yields connections in id order, skipping ids whose object is null or not a
        /// Connection. Since the work is deferred, changing the id list while a result is
        /// enumerated makes the List enumerator throw.
        /// </summary>
        private static IEnumerable<Connection> GetConnectionsInternal(IReadOnlyList<Layer2Id> connectionsIds,
            Func<Layer2Id, CoreObject> dataProvider)
        {
            foreach (Layer2Id connectionId in connectionsIds)
            {
                if (dataProvider(connectionId) is Connection connection)
                {
                    yield return connection;
                }
            }
        }

        public void AddConnection(Layer2Id connectionId)
        {
            connectionsIds.Add(connectionId);
        }

        public void Add(ConnectionLink link, int proximityDelta)
        {
            connectionsIds.AddRange(link.connectionsIds);
            MergeConnectionPoints(link, proximityDelta);
        }

        /// <summary>
        /// An incoming point near an existing one gives its ids to that point; otherwise the
        /// incoming object itself is stored and both links share it.
        /// </summary>
        private void MergeConnectionPoints(ConnectionLink link, int proximityDelta)
        {
            foreach (ConnectionPoint connectionPoint in link.GetConnectionPoints())
            {
                ConnectionPoint point = GetConnectionPoint(connectionPoint.Location, proximityDelta);
                if (point != null)
                {
                    point.TryAddConnectionsIds(connectionPoint.ConnectionsIds);
                }
                else
                {
                    connectionPoints.Add(connectionPoint);
                }
            }
        }

        /// <summary>
        /// List.Remove drops only the first occurrence, so an id appended twice stays listed once.
        /// </summary>
        public void RemoveConnection(Layer2Id connectionId)
        {
            connectionsIds.Remove(connectionId);
            RemoveConnectionFromConnectionPoints(connectionId);
        }

        private void RemoveConnectionFromConnectionPoints(Layer2Id connectionId)
        {
            // Walks backwards so RemoveAt does not shift points not yet visited. Example: {A, B}
            // minus A leaves {B}, one id, so the point goes; {A, B, C} minus A keeps {B, C}.
            for (int index = connectionPoints.Count - 1; index >= 0; index--)
            {
                ConnectionPoint connectionPoint = connectionPoints[index];
                bool removed = connectionPoint.RemoveConnectionId(connectionId);
                if (removed && connectionPoint.ConnectionsIds.Count == 1)
                {
                    connectionPoints.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// A connection meeting itself is ignored. A nearby existing point is reused and keeps its
        /// own location, and TryAddConnectionId stores each id once.
        /// </summary>
        public void AddOrUpdateConnectionPoint(Point location, Layer2Id connection1Id, Layer2Id connection2Id,
            int proximityDelta)
        {
            if (connection1Id != connection2Id)
            {
                ConnectionPoint point = GetConnectionPoint(location, proximityDelta);
                if (point == null)
                {
                    point = new ConnectionPoint(location);
                    connectionPoints.Add(point);
                }

                point.TryAddConnectionId(connection1Id);
                point.TryAddConnectionId(connection2Id);
            }
        }

        public bool IsEmpty()
        {
            return connectionsIds.Count == 0;
        }

        public bool Contains(Layer2Id connectionId)
        {
            return connectionsIds.Contains(connectionId);
        }

        /// <summary>
        /// True also when no id resolves to a Connection, since the loop then never runs.
        /// </summary>
        public bool ContainsOnlyEmptyConnections(Func<Layer2Id, CoreObject> dataProvider)
        {
            foreach (Connection connection in GetConnections(dataProvider))
            {
                if (!connection.IsEmpty())
                {
                    return false;
                }
            }

            return true;
        }

        public bool Is(ConnectionType type)
        {
            return ConnectionsType == type;
        }

        /// <summary>
        /// The first point in insertion order wins, even if a later one lies closer.
        /// </summary>
        public ConnectionPoint GetConnectionPoint(Point location, int proximityDelta)
        {
            foreach (ConnectionPoint connectionPoint in connectionPoints)
            {
                if (location.AreConnected(connectionPoint.Location, proximityDelta))
                {
                    return connectionPoint;
                }
            }

            return null;
        }

        public IReadOnlyList<ConnectionPoint> GetConnectionPoints()
        {
            return connectionPoints;
        }

        public IReadOnlyList<Layer2Id> GetConnectionsIds()
        {
            return connectionsIds;
        }

        public IReadOnlyList<Layer2Id> GetConnectionsIds(Point location, int proximityDelta)
        {
            ConnectionPoint connectionPoint = GetConnectionPoint(location, proximityDelta);
            return connectionPoint != null ? connectionPoint.ConnectionsIds : EmptyConnectionsIds;
        }

        public IEnumerable<Connection> GetConnections(Func<Layer2Id, CoreObject> dataProvider)
        {
            return GetConnectionsInternal(connectionsIds, dataProvider);
        }

        public IEnumerable<Connection> GetConnections(Point location, int proximityDelta, Func<Layer2Id, CoreObject> dataProvider)
        {
            return GetConnectionsInternal(GetConnectionsIds(location, proximityDelta), dataProvider);
        }

        /// <summary>
        /// Results are gathered connection by connection in id order with no deduplication.
        /// </summary>
        public IEnumerable<PinBase> GetConnectedPins(IDataProvider dataProvider)
        {
            return GetConnections(dataProvider.GetCoreObject).SelectMany(connection => connection.GetConnectedPins(dataProvider.GetCoreObject));
        }

        public IEnumerable<Junction> GetJunctions(IDataProvider dataProvider)
        {
            return GetConnections(dataProvider.GetCoreObject).SelectMany(connection => connection.GetJunctions());
        }

        public IEnumerable<Segment> GetSegments(IDataProvider dataProvider)
        {
            return GetConnections(dataProvider.GetCoreObject).SelectMany(connection => connection.GetSegments(false));
        }

        public IEnumerable<Layer2Id> GetDirectiveObjectsIds(IDataProvider dataProvider, bool withoutRepetition = false)
        {
            return GetObjectsIds(dataProvider,
                connection => connection.GetDirectiveObjectsIds(),
                withoutRepetition);
        }

        public IEnumerable<DirectiveObject> GetDirectiveObjects(IDataProvider dataProvider,
            bool withoutRepetition = false)
        {
            return GetObjects<DirectiveObject>(dataProvider,
                connection => connection.GetDirectiveObjectsIds(),
                withoutRepetition);
        }

        /// <summary>
        /// Yields directive ids from the connections, then from blankets reached through them.
        /// First-phase ids are always recorded, so with withoutRepetition the blanket phase skips
        /// them. Example: connections give D1, blankets give D1 and D2; the output is D1, D2 with
        /// the flag and D1, D1, D2 without.
        /// </summary>
        public IEnumerable<Layer2Id> GetDirectiveObjectsIdsWithTheseFromBlankets(IDataProvider dataProvider,
            bool withoutRepetition = false)
        {
            List<Layer2Id> processedDirectiveObjectsIds = null;

            foreach (Layer2Id directiveObjectId in GetObjectsIds(dataProvider,
                connection => connection.GetDirectiveObjectsIds(),
                withoutRepetition))
            {
                // The result is ignored; this only seeds the seen list for the blanket phase.
                ProcessObject(directiveObjectId, ref processedDirectiveObjectsIds);
                yield return directiveObjectId;
            }

            foreach (Layer2Id directiveObjectId in GetBlankets(dataProvider, withoutRepetition)
                .SelectMany(blanket => blanket.GetDirectiveObjectsIds()))
            {
                if (!withoutRepetition || ProcessObject(directiveObjectId, ref processedDirectiveObjectsIds))
                {
                    yield return directiveObjectId;
                }
            }
        }

        public IEnumerable<Layer2Id> GetBlanketsIds(IDataProvider dataProvider, bool withoutRepetition)
        {
            return GetObjectsIds(dataProvider,
                connection => connection.GetBlanketsIds(),
                withoutRepetition);
        }

        public IEnumerable<Blanket> GetBlankets(IDataProvider dataProvider, bool withoutRepetition = false)
        {
            return GetObjects<Blanket>(dataProvider,
                connection => connection.GetBlanketsIds(),
                withoutRepetition);
        }

        public IEnumerable<Layer2Id> GetNetLabelsIds(IDataProvider dataProvider, bool withoutRepetition = false)
        {
            return GetObjectsIds(dataProvider,
                connection => connection.GetNetLabelsIds(),
                withoutRepetition);
        }

        public IEnumerable<NetLabel> GetNetLabels(IDataProvider dataProvider, bool withoutRepetition = false)
        {
            return GetObjects<NetLabel>(dataProvider,
                connection => connection.GetNetLabelsIds(),
                withoutRepetition);
        }

        /// <summary>
        /// For non-Bus connections the accessor yields null, which GetObjectsIds treats as empty.
        /// </summary>
        public IEnumerable<Layer2Id> GetBusEntryEndpointsIds(IDataProvider dataProvider,
            bool withoutRepetition = false)
        {
            return GetObjectsIds(dataProvider,
                connection => (connection as Bus)?.GetBusEntryEndpointsIds(),
                withoutRepetition);
        }

        public IEnumerable<BusEntryEndpoint> GetBusEntryEndpoints(IDataProvider dataProvider,
            bool withoutRepetition = false)
        {
            return GetObjects<BusEntryEndpoint>(dataProvider,
                connection => (connection as Bus)?.GetBusEntryEndpointsIds(),
                withoutRepetition);
        }

        /// <summary>
        /// Fetches each connection in id order and applies the accessor; with withoutRepetition ids
        /// pass through a seen list. Example: A gives [L1, L2], B gives [L2]; output L1, L2 with
        /// the flag, L1, L2, L2 without.
        /// </summary>
        private IEnumerable<Layer2Id> GetObjectsIds(IDataProvider dataProvider,
            Func<Connection, IEnumerable<Layer2Id>> accessFunc, bool withoutRepetition)
        {
            List<Layer2Id> processedObjectsIds = null;

            foreach (Layer2Id connectionId in connectionsIds)
            {
                foreach (Layer2Id objectId in accessFunc(dataProvider.GetObject<Connection>(connectionId)) ?? Enumerable.Empty<Layer2Id>())
                {
                    if (!withoutRepetition || ProcessObject(objectId, ref processedObjectsIds))
                    {
                        yield return objectId;
                    }
                }
            }
        }

        private IEnumerable<T> GetObjects<T>(IDataProvider dataProvider,
            Func<Connection, IEnumerable<Layer2Id>> accessFunc, bool withoutRepetition) where T : CoreObject
        {
            foreach (Layer2Id objectId in GetObjectsIds(dataProvider, accessFunc, withoutRepetition))
            {
                if (dataProvider.GetCoreObject(objectId) is T t)
                {
                    yield return t;
                }
            }
        }

        /// <summary>
        /// Creates the list on first use, returns false for an id already seen, otherwise records
        /// it and returns true.
        /// </summary>
        private bool ProcessObject(Layer2Id objectId, ref List<Layer2Id> processedObjectsIds)
        {
            if (processedObjectsIds == null)
            {
                processedObjectsIds = new List<Layer2Id>();
            }

            if (processedObjectsIds.Contains(objectId))
            {
                return false;
            }

            processedObjectsIds.Add(objectId);
            return true;
        }

        public ConnectionType GetConnectionsType()
        {
            return ConnectionsType;
        }
    }
}
