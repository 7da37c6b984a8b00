// Stand-in for the host's interop set RT_PCB.TObjectSet: the object kinds an iterator filter lets through.
using System.Collections.Generic;

namespace RT_PCB
{
    public class TObjectSet : IEnumerable<TObjectId>
    {
        public TObjectSet(params TObjectId[] objectIds)
        {
            ObjectIds = new HashSet<TObjectId>(objectIds);
        }

        public ISet<TObjectId> ObjectIds { get; }

        /// <summary>Adds an object kind to the set.</summary>
        public void Set(TObjectId objectId) => ObjectIds.Add(objectId);

        public TObjectId[] GetValues() => new List<TObjectId>(ObjectIds).ToArray();

        /// <summary>Adds an object kind, so a set can be written as { id, ... }.</summary>
        public void Add(TObjectId objectId) => ObjectIds.Add(objectId);

        public IEnumerator<TObjectId> GetEnumerator() => ObjectIds.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
