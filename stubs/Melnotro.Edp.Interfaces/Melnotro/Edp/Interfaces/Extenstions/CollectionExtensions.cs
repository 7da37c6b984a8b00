// Stand-in for the host's Melnotro.Edp.Interfaces.Extenstions.CollectionExtensions: collection and dictionary helpers.
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Edp.Interfaces.Extenstions
{
    public static class CollectionExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> source) => !source.Any();

        /// <summary>Finds the value of a key and gives it as T; false when the key is missing or its value is no T.</summary>
        public static bool TryGetValueOfType<TKey, TValue, T>(this IDictionary<TKey, TValue> dictionary, TKey key, out T value)
            where T : TValue
        {
            if (dictionary.TryGetValue(key, out var found) && found is T typed)
            {
                value = typed;
                return true;
            }

            value = default;
            return false;
        }

        public static void ForEach<T>(this IEnumerable<T> source, System.Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>The first element with the greatest key; default for an empty source.</summary>
        public static T MaxBy<T, TKey>(this IEnumerable<T> source, System.Func<T, TKey> keySelector)
        {
            var comparer = Comparer<TKey>.Default;
            var found = false;
            T best = default;
            TKey bestKey = default;
            foreach (var item in source)
            {
                var key = keySelector(item);
                if (!found || comparer.Compare(key, bestKey) > 0)
                {
                    found = true;
                    best = item;
                    bestKey = key;
                }
            }

            return best;
        }
    }
}
