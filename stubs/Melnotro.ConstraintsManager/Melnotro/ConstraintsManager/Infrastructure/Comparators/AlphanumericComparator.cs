// Stand-in for the host's Melnotro.ConstraintsManager.Infrastructure.Comparators.AlphanumericComparator: orders names with their digit runs compared as numbers.
using System;
using System.Collections.Generic;

namespace Melnotro.ConstraintsManager.Infrastructure.Comparators
{
    public class AlphanumericComparator : IComparer<string>
    {
        private readonly StringComparison comparison;

        public AlphanumericComparator(bool ignoreCase)
        {
            comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
        }

        /// <summary>"L2" sorts before "L10": runs of digits compare by value, the rest as text.</summary>
        public int Compare(string x, string y)
        {
            if (x == null || y == null)
                return x == null ? (y == null ? 0 : -1) : 1;

            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                var startX = i;
                var startY = j;
                var digits = char.IsDigit(x[i]);
                while (i < x.Length && char.IsDigit(x[i]) == digits) i++;
                while (j < y.Length && char.IsDigit(y[j]) == char.IsDigit(y[startY])) j++;
                var partX = x.Substring(startX, i - startX);
                var partY = y.Substring(startY, j - startY);
                var result = digits && char.IsDigit(y[startY])
                    ? partX.TrimStart('0').Length != partY.TrimStart('0').Length
                        ? partX.TrimStart('0').Length.CompareTo(partY.TrimStart('0').Length)
                        : string.Compare(partX.TrimStart('0'), partY.TrimStart('0'), StringComparison.Ordinal)
                    : string.Compare(partX, partY, comparison);
                if (result != 0)
                    return result;
            }

            return (x.Length - i).CompareTo(y.Length - j);
        }
    }
}
