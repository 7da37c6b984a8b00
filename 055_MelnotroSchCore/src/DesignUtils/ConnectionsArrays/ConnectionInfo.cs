/*
 * Describes one connection point on a schematic: where it is, which object and optional segment
 * own it, and its size and array type. It also keeps a lazily created set of associated object
 * ids. Identity is value-based over the descriptive properties, and the associated ids take no
 * part in equality or hashing.
 */
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

using System;
using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;

namespace Melnotro.Sch.Core.DesignUtils.ConnectionsArrays
{
    public class ConnectionInfo : IEquatable<ConnectionInfo>
    {
        /// <summary>
        /// Stays null while there are no associated ids. It is created on the first add and reset
        /// to null when the last id is removed, so it is never left empty.
        /// </summary>
        private List<Layer2Id> associatedObjectsIds;

        public Point Location { get; }
        public Layer2Id OwnerObjectId { get; }
        public ConnectionInfoOwnerObjectType OwnerObjectType { get; }
        public bool IsFirstOccurrence { get; }
        public Layer2Id OwnerSegmentId { get; }
        public TSize Size { get; }
        public ConnectionsArrayType Type { get; set; }
        public bool IsManualJunction { get; set; }

        /// <summary>
        /// Defaults to a start location with no owner segment, the smallest size and an unknown
        /// array type.
        /// </summary>
        public ConnectionInfo(Point location, Layer2Id ownerObjectId, ConnectionInfoOwnerObjectType ownerObjectType)
            : this(location, ownerObjectId, ownerObjectType, isStartLocation: true, Layer2Id.Empty, TSize.TSize_Smallest, ConnectionsArrayType.eUnknown)
        {
        }
        public ConnectionInfo(Point location, Layer2Id ownerObjectId, ConnectionInfoOwnerObjectType ownerObjectType,
                              bool isStartLocation, Layer2Id ownerSegmentId, TSize size, ConnectionsArrayType type)
        {
            Location = location;
            OwnerObjectId = ownerObjectId;
            OwnerObjectType = ownerObjectType;
            IsFirstOccurrence = isStartLocation;
            OwnerSegmentId = ownerSegmentId;
            Size = size;
            Type = type;
        }

        public IEnumerable<Layer2Id> GetAssociatedObjectsIds()
        {
            return associatedObjectsIds ?? Enumerable.Empty<Layer2Id>();
        }

        /// <summary>
        /// Relies on the list being null whenever it is empty, so a null test is enough.
        /// </summary>
        public bool HasAnyAssociatedObjects()
        {
            return associatedObjectsIds != null;
        }

        public void AddAssociatedObjectId(Layer2Id associatedObjectId)
        {
            if(associatedObjectsIds == null)
            {
                associatedObjectsIds = new List<Layer2Id>();
            }

            // Duplicates are ignored, so each id appears once.
            if(!associatedObjectsIds.Contains(associatedObjectId))
            {
                associatedObjectsIds.Add(associatedObjectId);
            }
        }

        public void RemoveAssociatedObjectId(Layer2Id associatedObjectId)
        {
            if (associatedObjectsIds == null)
            {
                return;
            }

            associatedObjectsIds.Remove(associatedObjectId);
            if(associatedObjectsIds.Count == 0)
            {
                associatedObjectsIds = null;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is ConnectionInfo connection)
                return Equals(connection);

            return false;
        }
        
        /// <summary>
        /// Compares every public property but not the associated ids.
        /// </summary>
        public bool Equals(ConnectionInfo other)
        {
            return other != null && this.Location == other.Location &&
                   this.OwnerObjectId == other.OwnerObjectId &&
                   this.OwnerObjectType == other.OwnerObjectType &&
                   this.IsFirstOccurrence == other.IsFirstOccurrence &&
                   this.OwnerSegmentId == other.OwnerSegmentId &&
                   this.Size == other.Size &&
                   this.Type == other.Type &&
                   this.IsManualJunction == other.IsManualJunction;
        }

        /// <summary>
        /// Combines only Location, OwnerObjectId, IsFirstOccurrence and OwnerSegmentId, a subset of
        /// what Equals compares, so equal instances still hash alike. The settable Type and
        /// IsManualJunction do not affect the hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                int hash = 19;

                hash = hash * 31 + this.Location.GetHashCode();
                hash = hash * 31 + this.OwnerObjectId.GetHashCode();
                hash = hash * 31 + this.IsFirstOccurrence.GetHashCode();
                hash = hash * 31 + this.OwnerSegmentId.GetHashCode();
                return hash;
            }
        }
    }
}
