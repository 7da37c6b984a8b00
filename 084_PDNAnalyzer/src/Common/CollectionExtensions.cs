/*
 * Extension methods that return the element of a sequence scoring lowest or highest under a
 * caller-supplied function, or null when the sequence is empty; the class constraint is what
 * allows that null return.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace PDNAnalyzer.Common
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Seeds with the first element and swaps only on a strictly smaller score, so ties keep
        /// the earliest one: scores 3, 1, 1 return the second element.
        /// </summary>
        public static T MinimumOrDefault<T>(this IEnumerable<T> source, Func<T, double> getValueToCompare) where T : class
        {
            if (!source.Any())
                return null;

            var rst = source.First();
            var rstValue = getValueToCompare(rst);
            foreach (var obj in source)
            {
                var value = getValueToCompare(obj);
                if (rstValue > value)
                {
                    rst = obj;
                    rstValue = value;
                }
            }

            return rst;
        }

        /// <summary>
        /// Same scan with a strict greater-than test, so the earliest of equal maxima wins.
        /// </summary>
        public static T MaximumOrDefault<T>(this IEnumerable<T> source, Func<T, double> getValueToCompare) where T : class
        {
            if (!source.Any())
                return null;

            var rst = source.First();
            var rstValue = getValueToCompare(rst);
            foreach (var obj in source)
            {
                var value = getValueToCompare(obj);
                if (rstValue < value)
                {
                    rst = obj;
                    rstValue = value;
                }
            }

            return rst;
        }
    }
}
