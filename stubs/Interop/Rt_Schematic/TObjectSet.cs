// Stand-in for the host's interop struct Rt_Schematic.TObjectSet.
namespace Rt_Schematic
{
    public struct TObjectSet : System.Collections.Generic.IEnumerable<TObjectId>
    {
        public TObjectSet(params TObjectId[] ids)
        {
            Ids = ids;
        }

        public TObjectSet(System.Collections.Generic.IEnumerable<TObjectId> ids) : this(System.Linq.Enumerable.ToArray(ids))
        {
        }

        public TObjectId[] Ids { get; private set; }

        public TObjectId[] GetValues() => Ids ?? new TObjectId[0];

        public bool ContainsValue(TObjectId id) => Ids != null && System.Array.IndexOf(Ids, id) >= 0;

        public bool Contains(TObjectId id) => ContainsValue(id);

        /// <summary>Adds an object kind, so a set can be written as { id, ... }.</summary>
        public void Add(TObjectId id) => Ids = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Append(Ids ?? new TObjectId[0], id));

        public void Set(TObjectId id) => Add(id);

        /// <summary>Two sets are equal when they hold the same kinds; the default set is empty.</summary>
        public static bool operator ==(TObjectSet left, TObjectSet right) =>
            new System.Collections.Generic.HashSet<TObjectId>(left).SetEquals(right);

        public static bool operator !=(TObjectSet left, TObjectSet right) => !(left == right);

        public override bool Equals(object obj) => obj is TObjectSet other && this == other;

        public override int GetHashCode() => 0;

        public System.Collections.Generic.IEnumerator<TObjectId> GetEnumerator() => ((System.Collections.Generic.IEnumerable<TObjectId>)(Ids ?? new TObjectId[0])).GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
