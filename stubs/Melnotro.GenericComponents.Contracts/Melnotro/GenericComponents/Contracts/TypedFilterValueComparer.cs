// Stand-in for the order in which the host's generic-components service lists a filter's values.
using System;
using System.Collections.Generic;
using System.Globalization;
using Melnotro.GenericComponents.Contracts.Filters;

namespace Melnotro.GenericComponents.Contracts
{
    internal class TypedFilterValueComparer : IComparer<IGenericTypedFilterValue>
    {
        private const string Prefixes = "pnum kMG";

        public int Compare(IGenericTypedFilterValue x, IGenericTypedFilterValue y)
        {
            var xNumber = ToNumber(x);
            var yNumber = ToNumber(y);
            if (xNumber.HasValue != yNumber.HasValue)
            {
                return xNumber.HasValue ? -1 : 1;
            }

            var result = xNumber.HasValue ? xNumber.Value.CompareTo(yNumber.Value) : 0;
            return result != 0 ? result : string.Compare(x?.DisplayText, y?.DisplayText, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>"4.7k" gives 4700, "100n" or "100nF" 1e-7; null for an untyped or unreadable value.</summary>
        private static double? ToNumber(IGenericTypedFilterValue value)
        {
            var text = value != null && value.HasTypedValue ? value.TypedValue?.Trim() : null;
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            var end = 0;
            while (end < text.Length && (char.IsDigit(text[end]) || text[end] == '.' || (end == 0 && text[end] == '-')))
            {
                end++;
            }

            if (!double.TryParse(text.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                return null;
            }

            var prefix = end < text.Length ? Prefixes.IndexOf(text[end]) : -1;
            return prefix < 0 ? number : number * Math.Pow(1000, prefix - 4);
        }
    }
}
