/*
 * Describes one node in a tree of changes: an object and its base counterpart, its change kind,
 * its changed properties, its child items and the container that owns it.
 */
using System.Collections.Generic;

namespace Melnotro.Comparison.Contracts.Report
{
    public interface IChangesContainer
    {
        string UniqueIdPath { get; }
        string Handle { get; }
        string DisplayText { get; }
        object BaseObject { get; }
        object Object { get; }
        string ObjectKindStr { get; }
        ChangesKind ChangesKind { get; }
        IChangesContainer Owner { get; }
        /// <summary>
        /// This is the only member with a setter, so callers can assign the group to an existing
        /// container.
        /// </summary>
        IChangesGroup ChangesGroup { get; set; }
        IEnumerable<ChangedProperty> ChangedProperties { get; }
        IEnumerable<IChangesContainer> Items { get; }
    }
}
