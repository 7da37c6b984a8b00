/*
 * Identifies a hierarchy object together with a channel index as one immutable value that can
 * serve as a dictionary or set key.
 */
using System;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.Compilation.Model
{
    public struct ChannelHierarchyObjId : IEquatable<ChannelHierarchyObjId>
    {
        /// <summary>
        /// The hierarchy-object half of the identity; equality uses its == operator.
        /// </summary>
        public readonly HierarchyObjId HierarchyObjId;

        /// <summary>
        /// Tells apart channels of the same hierarchy object; no range is checked.
        /// </summary>
        public readonly int ChannelIndex;

        /// <summary>
        /// Convenience overload that first builds the HierarchyObjId from a Layer2 id and a path.
        /// </summary>
        public ChannelHierarchyObjId(Layer2Id id, HierarchyPath hierarchyPath, int channelIndex)
            : this(new HierarchyObjId(id, hierarchyPath), channelIndex)
        {
        }

        public ChannelHierarchyObjId(HierarchyObjId hierarchyObjId, int channelIndex)
        {
            HierarchyObjId = hierarchyObjId;
            ChannelIndex = channelIndex;
        }

        /// <summary>
        /// Two values are equal only when both the hierarchy object and the channel index match;
        /// Equals(other) applies the same test.
        /// </summary>
        public static bool operator ==(ChannelHierarchyObjId channelHierarchyObjId1,
                ChannelHierarchyObjId channelHierarchyObjId2)
        {
            return channelHierarchyObjId1.HierarchyObjId == channelHierarchyObjId2.HierarchyObjId
                   && channelHierarchyObjId1.ChannelIndex == channelHierarchyObjId2.ChannelIndex;
        }

        public static bool operator !=(ChannelHierarchyObjId channelHierarchyObjId1,
                ChannelHierarchyObjId channelHierarchyObjId2)
        {
            return !(channelHierarchyObjId1 == channelHierarchyObjId2);
        }

        #region Implementation of IEquatable<ChannelHierarchyObjId>

        public override bool Equals(object obj)
        {
            // Boxed comparisons match only another ChannelHierarchyObjId, so any other type, or
            // null, gives false.
            return obj is ChannelHierarchyObjId such && Equals(such);
        }

        public bool Equals(ChannelHierarchyObjId other)
        {
            return HierarchyObjId == other.HierarchyObjId
                   && ChannelIndex == other.ChannelIndex;
        }

        public override int GetHashCode()
        {
            // Overflow wraps silently here; with object hash h and channel 2 the result is (19*31
            // + h)*31 + 2 = (589 + h)*31 + 2.
            unchecked
            {
                // ReSharper disable NonReadonlyMemberInGetHashCode
                var hashCode = 19;
                hashCode = hashCode * 31 + HierarchyObjId.GetHashCode();
                hashCode = hashCode * 31 + ChannelIndex;
                return hashCode;
                // ReSharper restore NonReadonlyMemberInGetHashCode
            }
        }

        #endregion
    }
}
