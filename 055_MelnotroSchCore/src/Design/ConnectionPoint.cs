/*
 * Holds one location and the ids of the connections meeting there, kept free of duplicates by
 * TryAddConnectionId; ConnectionLink creates, merges and prunes these points.
 */
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Design
{
    public class ConnectionPoint
    {
        public Point Location { get; }
        /// <summary>
        /// Live view of the list, so holders see later additions and removals.
        /// </summary>
        public IReadOnlyList<Layer2Id> ConnectionsIds => connectionsIds;

        private readonly List<Layer2Id> connectionsIds = new List<Layer2Id>();

        public ConnectionPoint(Point location)
        {
            Location = location;
        }

        public void TryAddConnectionId(Layer2Id connectionId)
        {
            if (!connectionsIds.Contains(connectionId))
            {
                connectionsIds.Add(connectionId);
            }
        }

        public void TryAddConnectionsIds(IEnumerable<Layer2Id> connectionsIds)
        {
            foreach (Layer2Id connectionId in connectionsIds)
            {
                TryAddConnectionId(connectionId);
            }
        }

        /// <summary>
        /// Returns false when the id was absent; the caller decides whether the point is still
        /// needed.
        /// </summary>
        public bool RemoveConnectionId(Layer2Id connectionId)
        {
            return connectionsIds.Remove(connectionId);
        }
    }
}
