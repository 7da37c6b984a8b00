/*
 * Adds DistinctBy, which keeps the first item for each key in source order. Example: items keyed
 * A, B, A yield the first A and then B; nothing runs until the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.ProjectDialogs.UI.Core
{
    public static class IEnumerableExtensions
    {
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> property)
        {
            return items
                    .GroupBy(property)
                    .Select(x => x.First());
        }
    }
}
