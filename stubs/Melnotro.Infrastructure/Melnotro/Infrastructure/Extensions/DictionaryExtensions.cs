// Stand-in for the host's Melnotro.Infrastructure.Extensions dictionary helpers.
using System.Collections.Generic;

namespace Melnotro.Infrastructure.Extensions
{
    public static class DictionaryExtensions
    {
        public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out var value) ? value : default(TValue);
        }
    }
}
