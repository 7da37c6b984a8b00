/*
 * Collects values under keys in a dictionary of lists, keeping insertion order within each key,
 * and can copy them into a read-only lookup.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.PinsPanel.Infrastructure
{
    /// <summary>
    /// A lookup that values are added to one by one.
    /// </summary>
    public class MutableLookup<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<TValue>> groups = new Dictionary<TKey, List<TValue>>();

        public IReadOnlyCollection<TValue> this[TKey key] =>
            groups.TryGetValue(key, out var values) ? values : new List<TValue>();

        public void Add(TKey key, TValue value)
        {
            if (!groups.TryGetValue(key, out var values))
            {
                values = new List<TValue>();
                groups[key] = values;
            }

            values.Add(value);
        }

        public ILookup<TKey, TValue> ToLookup()
        {
            return groups.SelectMany(group => group.Value, (group, value) => new { group.Key, value })
                .ToLookup(pair => pair.Key, pair => pair.value);
        }
    }
}
