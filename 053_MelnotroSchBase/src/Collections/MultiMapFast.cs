using System.Collections.Generic;

namespace Melnotro.Sch.Base.Collections
{
    /// <summary>
    /// A key that maps to several values, kept in the order they were added.
    /// </summary>
    public class MultiMapFast<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<TValue>> map;

        public MultiMapFast()
        {
            map = new Dictionary<TKey, List<TValue>>();
        }

        public MultiMapFast(IEqualityComparer<TKey> comparer)
        {
            map = new Dictionary<TKey, List<TValue>>(comparer);
        }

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

        public bool Contains(TKey key)
        {
            return map.ContainsKey(key);
        }

        public IEnumerable<TKey> Keys => map.Keys;

        public IReadOnlyList<TValue> this[TKey key] => map[key];

        /// <summary>
        /// Whether the key maps to more than one value.
        /// </summary>
        public bool ContainsMultiple(TKey key)
        {
            return map.TryGetValue(key, out var values) && values.Count > 1;
        }

        public bool ContainsValue(TKey key, TValue value)
        {
            return map.TryGetValue(key, out var values) && values.Contains(value);
        }

        public bool TryGetValue(TKey key, out IEnumerable<TValue> values)
        {
            var found = map.TryGetValue(key, out var list);
            values = list;
            return found;
        }

        public void Clear()
        {
            map.Clear();
        }
    }
}
