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
    }
}
