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

        public static string GetValueOrEmpty<TKey>(this IDictionary<TKey, string> dictionary, TKey key)
        {
            return dictionary.GetValueOrDefault(key, string.Empty);
        }
    }
}
