/*
 * An immutable value that pairs a group's Guid with a display name and a GroupKind. Equality and
 * the hash code use only Id, so two values with the same Id but a different Name or Kind compare
 * equal and land in the same hash bucket. ToString returns Name, which can be null if it was
 * passed as null.
 */
using System;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// Stores id and name of a single group
    /// </summary>
    public struct GroupData
    {
        public GroupData(Guid id, string name)
        {
            this.Id = id;
            this.Name = name;
            // The two-argument constructor defaults Kind to Expander.
            this.Kind = GroupKind.Expander;
        }

        public GroupData(Guid id, string name, GroupKind kind)
        {
            this.Id = id;
            this.Name = name;
            this.Kind = kind;
        }
        

        public Guid Id { get; }
        public string Name { get; }
        public GroupKind Kind { get; }

        public override bool Equals(object obj)
        {
            if (obj is GroupData)
            {
                var other = (GroupData)obj;
                return Equals(other);
            }
            return false;
        }

        public bool Equals(GroupData other)
        {
            return this.Id.Equals(other.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
