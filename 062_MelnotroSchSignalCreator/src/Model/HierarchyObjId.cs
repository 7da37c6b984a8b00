namespace Melnotro.Sch.SignalCreator.Model
{
    using System;
    using Melnotro.Sch.Layer2Base.Design;
    using Melnotro.Sch.SignalCreator.Project;

    /// <summary>
    /// Provides unique id for objects located in hierarchical project.
    /// </summary>
    public readonly struct HierarchyObjId : IEquatable<HierarchyObjId>
    {
        /// <summary>
        /// Gets the object's id.
        /// </summary>
        public readonly Layer2Id Id;

        /// <summary>
        /// Gets the object's hierarchy path.
        /// </summary>
        public readonly HierarchyPath HierarchyPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchyObjId"/> structure.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="hierarchyPath">The hierarchy path.</param>
        public HierarchyObjId(Layer2Id id, HierarchyPath hierarchyPath)
        {
            this.Id = id;
            this.HierarchyPath = hierarchyPath;
        }

        /// <summary>
        /// Checks whether the structures are equal.
        /// </summary>
        /// <param name="hierarchyObjId1">The first structure.</param>
        /// <param name="hierarchyObjId2">The second structure.</param>
        /// <returns>
        /// True if the structures are equal, false otherwise.
        /// </returns>
        public static bool operator ==(HierarchyObjId hierarchyObjId1, HierarchyObjId hierarchyObjId2)
        {
            // Same rule as Equals, so == and Equals always agree.
            return hierarchyObjId1.Id == hierarchyObjId2.Id && hierarchyObjId1.HierarchyPath.Equals(hierarchyObjId2.HierarchyPath);
        }

        /// <summary>
        /// Checks whether the structures are not equal.
        /// </summary>
        /// <param name="hierarchyObjId1">The first structure.</param>
        /// <param name="hierarchyObjId2">The second structure.</param>
        /// <returns>
        /// True if the structures are not equal, false otherwise.
        /// </returns>
        public static bool operator !=(HierarchyObjId hierarchyObjId1, HierarchyObjId hierarchyObjId2)
        {
            return !(hierarchyObjId1 == hierarchyObjId2);
        }

        /// <summary>
        /// IEquatable.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is HierarchyObjId other && this.Equals(other);
        }

        /// <summary>
        /// IEquatable.
        /// </summary>
        public bool Equals(HierarchyObjId other)
        {
            return this.Id == other.Id && this.HierarchyPath.Equals(other.HierarchyPath);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Starts from the seed 19*31 = 589 and combines with multiplier 31. Equal ids on equal
            // paths give the same hash, which is what dictionary lookups need.
            return (unchecked((19 * 31)) + this.Id.GetHashCode()) * 31 + this.HierarchyPath.GetHashCode();
        }
    }
}
