using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Design
{
    /// <summary>
    /// Finds the <see cref="ConnectionLink"/> each connection of a sheet belongs to. Linking two
    /// connections merges their links; unlinking takes a connection out of its link.
    /// </summary>
    public class ConnectionLinker
    {
        private readonly CoreObject owner;
        private readonly Dictionary<Layer2Id, ConnectionLink> links = new Dictionary<Layer2Id, ConnectionLink>();

        public ConnectionLinker(CoreObject owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Copies every link of the source for the given owner.
        /// </summary>
        public ConnectionLinker(ConnectionLinker connectionLinker, CoreObject owner)
            : this(owner)
        {
            foreach (ConnectionLink link in connectionLinker.GetConnectionLinks())
            {
                var copy = new ConnectionLink(link, owner);
                foreach (Layer2Id connectionId in copy.GetConnectionsIds())
                {
                    links[connectionId] = copy;
                }
            }
        }

        /// <summary>
        /// A copy to change, so the sheet's own linker stays as it is until the copy replaces it.
        /// </summary>
        public ConnectionLinker CreateLinkerForEdit()
        {
            return new ConnectionLinker(this, owner);
        }

        public ConnectionLink GetConnectionLink(Layer2Id connectionId)
        {
            return TryGetConnectionLink(connectionId, out ConnectionLink link) ? link : null;
        }

        public bool TryGetConnectionLink(Layer2Id connectionId, out ConnectionLink link)
        {
            return links.TryGetValue(connectionId, out link);
        }

        public IEnumerable<ConnectionLink> GetConnectionLinks()
        {
            return links.Values.Distinct();
        }

        public IEnumerable<ConnectionLink> GetConnectionLinksByType(ConnectionType connectionsType)
        {
            return GetConnectionLinks().Where(link => link.Is(connectionsType));
        }

        /// <summary>
        /// Joins the links of the two connections and records the point where they meet.
        /// </summary>
        public void Link(Layer2Id connection1Id, ConnectionType connection1Type, Layer2Id connection2Id,
            ConnectionType connection2Type, Point location, int proximityDelta)
        {
            ConnectionLink link1 = GetOrCreateLink(connection1Id, connection1Type);
            ConnectionLink link2 = GetOrCreateLink(connection2Id, connection2Type);
            if (!ReferenceEquals(link1, link2))
            {
                link1.Add(link2, proximityDelta);
                foreach (Layer2Id connectionId in link2.GetConnectionsIds())
                {
                    links[connectionId] = link1;
                }
            }

            link1.AddOrUpdateConnectionPoint(location, connection1Id, connection2Id, proximityDelta);
        }

        /// <summary>
        /// Takes the connection out of its link and returns that link, or null when it had none.
        /// </summary>
        public ConnectionLink Unlink(Layer2Id connectionId)
        {
            if (!links.TryGetValue(connectionId, out ConnectionLink link))
            {
                return null;
            }

            links.Remove(connectionId);
            link.RemoveConnection(connectionId);
            return link;
        }

        private ConnectionLink GetOrCreateLink(Layer2Id connectionId, ConnectionType connectionType)
        {
            if (!links.TryGetValue(connectionId, out ConnectionLink link))
            {
                link = new ConnectionLink(Layer2Id.Create(), connectionType);
                link.SetOwner(owner);
                link.AddConnection(connectionId);
                links[connectionId] = link;
            }

            return link;
        }
    }
}
