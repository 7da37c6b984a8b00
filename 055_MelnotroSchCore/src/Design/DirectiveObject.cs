/*
 * Base for directives placed at a location and attached to connections and blankets by id. Both id
 * lists act as sets: connecting an id already present does nothing, disconnecting reports whether
 * anything was removed, and the bulk disconnects hand back the ids that were attached.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Design
{
    public abstract class DirectiveObject : SchematicObject
    {
        private readonly List<Layer2Id> connectionsIds = new List<Layer2Id>();
        private readonly List<Layer2Id> blanketsIds = new List<Layer2Id>();

        protected DirectiveObject(Layer2Id id, Point location)
            : base(id)
        {
            Location = location;
        }

        protected DirectiveObject(DirectiveObject directiveObject)
            : base(directiveObject)
        {
            connectionsIds.AddRange(directiveObject.connectionsIds);
            blanketsIds.AddRange(directiveObject.blanketsIds);
        }

        public IReadOnlyList<Layer2Id> GetConnectionsIds() => connectionsIds;

        public IReadOnlyList<Layer2Id> GetBlanketsIds() => blanketsIds;

        public void ConnectConnection(Layer2Id connectionId)
        {
            if (!connectionsIds.Contains(connectionId))
            {
                connectionsIds.Add(connectionId);
            }
        }

        public bool DisconnectConnection(Layer2Id connectionId)
        {
            return connectionsIds.Remove(connectionId);
        }

        /// <summary>
        /// The snapshot is taken before Clear, so callers can still act on each detached
        /// connection.
        /// </summary>
        public List<Layer2Id> DisconnectConnections()
        {
            List<Layer2Id> list = new List<Layer2Id>(connectionsIds);
            connectionsIds.Clear();
            return list;
        }

        public void ConnectBlanket(Layer2Id blanketId)
        {
            if (!blanketsIds.Contains(blanketId))
            {
                blanketsIds.Add(blanketId);
            }
        }

        public bool DisconnectBlanket(Layer2Id blanketId)
        {
            return blanketsIds.Remove(blanketId);
        }

        public List<Layer2Id> DisconnectBlankets()
        {
            List<Layer2Id> list = new List<Layer2Id>(blanketsIds);
            blanketsIds.Clear();
            return list;
        }

        public abstract TObjectId GetDirectiveType();

        /// <summary>
        /// Directives do not stay mirrored: IsMirrored is reset after the base mirror.
        /// </summary>
        public override void Mirror(Point axis)
        {
            base.Mirror(axis);

            IsMirrored = false;
        }
    }
}
