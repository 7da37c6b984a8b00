using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.ProjectDialogs.AFS.Utils
{
    internal static class IEnumerableExtensions
    {
        public static string ToGuidFilter(this IEnumerable<string> guids)
        {
            // Builds a filter clause on the GUID field, for example GUID IN ('a','b').
            return guids.ToFilter("GUID");
        }

        public static string ToFilter(this IEnumerable<string> values, string filterField)
        {
            // Single quotes are doubled so a value cannot end its literal early. A null value
            // becomes ''. An empty sequence gives "IN ()".
            return $"{filterField} IN ({string.Join(",", values.Select(value => "'" + value?.Replace("'", "''") + "'"))})";
        }

        /// <summary>
        /// Expands a sequence of elements by recursively applying a specified selector function.
        /// </summary>
        /// <typeparam name="T">The type of the elements of source.</typeparam>
        /// <param name="source">A sequence of values to expand.</param>
        /// <param name="selector">A transform function to apply to each element.</param>
        /// <returns>A sequence whose elements are the result of recursively invoking 
        /// the tree expansion function on each element of the input sequence.</returns>
        public static IEnumerable<T> SelectManyRecursive<T>(this IEnumerable<T> source,
            Func<T, IEnumerable<T>> selector)
        {
            if (source == null) { throw new ArgumentNullException("source"); }
            if (selector == null) { throw new ArgumentNullException("selector"); }

            // The recursion stops at the first level that yields no children. A selector result of
            // null counts as no children. Each level is enumerated again by Any and Concat, so
            // lazy sources are evaluated more than once.
            return !source.Any() ? source :
                source.Concat(
                    source
                    .SelectMany(i => selector(i) ?? Enumerable.Empty<T>())
                    .SelectManyRecursive(selector));
        }
    }
}
