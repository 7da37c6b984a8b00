using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers
{
    /// <summary>
    /// Reads values out of parsed view parameters.
    /// </summary>
    public static class DictionaryExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.GetValueOrDefault(key, default(TValue));
        }

        /// <summary>Lets a loop over a dictionary take each entry apart into its key and value.</summary>
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }

        public static string GetValueOrEmpty<TKey>(this IDictionary<TKey, string> dictionary, TKey key)
        {
            return dictionary.GetValueOrDefault(key, string.Empty);
        }
    }
}
