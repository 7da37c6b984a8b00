using System.Collections.Generic;

namespace Melnotro.Sch.Base.Collections
{
    /// <summary>
    /// A key that maps to a list of distinct values, kept in the order they were added; the lists
    /// can be read by index.
    /// </summary>
    public class MultiMap<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<TValue>> map;

        public MultiMap()
        {
            map = new Dictionary<TKey, List<TValue>>();
        }

        public MultiMap(IEqualityComparer<TKey> comparer)
        {
            map = new Dictionary<TKey, List<TValue>>(comparer);
        }

        /// <summary>
        /// A copy with lists of its own; the values themselves are shared.
        /// </summary>
        public MultiMap(MultiMap<TKey, TValue> other)
        {
            map = new Dictionary<TKey, List<TValue>>(other.map.Count, other.map.Comparer);
            foreach (var pair in other.map)
            {
                map.Add(pair.Key, new List<TValue>(pair.Value));
            }
        }

        public int Count => map.Count;

        public IEnumerable<TKey> Keys => map.Keys;

        public IEnumerable<List<TValue>> Values => map.Values;

        public List<TValue> this[TKey key] => map[key];

        public void Add(TKey key, TValue value)
        {
            if (!map.TryGetValue(key, out var values))
            {
                values = new List<TValue>();
                map.Add(key, values);
            }
            values.Add(value);
        }

        /// <summary>
        /// Adds the value unless an equal one is already under the key. The index is where the
        /// value now stands, or where the equal one stands.
        /// </summary>
        public bool AddIfNotExists(TKey key, TValue value, out int index)
        {
            if (!map.TryGetValue(key, out var values))
            {
                values = new List<TValue>();
                map.Add(key, values);
            }

            index = values.IndexOf(value);
            if (index >= 0)
            {
                return false;
            }

            index = values.Count;
            values.Add(value);
            return true;
        }

        /// <summary>
        /// Removes one value of the key; the key goes once it has no value left.
        /// </summary>
        public bool Remove(TKey key, TValue value)
        {
            if (!map.TryGetValue(key, out var values) || !values.Remove(value))
            {
                return false;
            }
            if (values.Count == 0)
            {
                map.Remove(key);
            }
            return true;
        }

        public bool TryRemove(TKey key, out List<TValue> values)
        {
            return map.TryGetValue(key, out values) && map.Remove(key);
        }

        public bool Contains(TKey key)
        {
            return map.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out List<TValue> values)
        {
            return map.TryGetValue(key, out values);
        }

        public void Clear()
        {
            map.Clear();
        }
    }
}
