using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Contracts.Extensions
{
    public static class CollectionExtensions
    {
        public static bool ContainsIgnoreCase(this IEnumerable<string> source, string value) =>
            source.Contains(value, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The index of the first item that matches, or -1.
        /// </summary>
        public static int FindIndex<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            var index = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        /// <summary>The first item of each key, in order.</summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var keys = new HashSet<TKey>();
            return source.Where(item => keys.Add(keySelector(item)));
        }

        /// <summary>The item at the index, where the list has one there.</summary>
        public static bool TryGetValue<T>(this IList<T> source, int index, out T value)
        {
            var found = index >= 0 && index < source.Count;
            value = found ? source[index] : default;
            return found;
        }
    }
}
