// Stand-in for the host WPF control library's dictionary helper: TryAdd for .NET Framework dictionaries.
using System.Collections.Generic;

namespace Melnotro.Controls.Wpf
{
    public static class DictionaryExtensions
    {
        public static bool TryAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
            {
                return false;
            }

            dictionary.Add(key, value);
            return true;
        }
    }
}
