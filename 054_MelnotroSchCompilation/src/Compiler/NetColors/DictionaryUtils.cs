/*
 * Compares two read-only dictionaries by content, key by key, using the default equality of the
 * value type.
 */
using System.Collections.Generic;

namespace Melnotro.Sch.Compilation.Compiler.NetColors
{
    /// <summary>Compares dictionaries by content.</summary>
    public static class DictionaryUtils
    {
        /// <summary>Both hold the same keys with equal values; null equals only null.</summary>
        public static bool Equals<TKey, TValue>(IReadOnlyDictionary<TKey, TValue> first, IReadOnlyDictionary<TKey, TValue> second)
        {
            // Covers the same instance and the case of two nulls.
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            // With equal counts, finding every key of first in second means both hold the same set
            // of keys; lookups use second's own key comparer.
            if (first == null || second == null || first.Count != second.Count)
            {
                return false;
            }

            // The default comparer calls the values' Equals, so reference-type values compare by
            // that and not by identity.
            var comparer = EqualityComparer<TValue>.Default;
            foreach (var pair in first)
            {
                if (!second.TryGetValue(pair.Key, out var value) || !comparer.Equals(pair.Value, value))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
