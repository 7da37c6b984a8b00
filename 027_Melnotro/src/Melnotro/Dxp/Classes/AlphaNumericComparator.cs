/*
 * Orders strings in natural order, so runs of digits compare by numeric value rather than
 * character by character. Compare walks both strings in step, and CopyAlphaOrNumericSubstring cuts
 * the next run of all-digit or all-non-digit characters from each string and advances its index. A
 * pair of digit runs compares by value, and any other pair compares as text under the configured
 * StringComparison. The descending flag reverses the sign of the final result.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Melnotro.Dxp.Classes
{
    /// <summary>
    /// https://stackoverflow.com/a/2289461
    /// </summary>
    public class AlphaNumericComparator : IComparer, IComparer<object>
    {
        private readonly StringComparison textComparison = StringComparison.CurrentCulture;
        private readonly bool descending;

        public AlphaNumericComparator()
        {
        }

        /// <summary>Text runs compare by the given comparison; a descending comparator reverses the order.</summary>
        public AlphaNumericComparator(StringComparison textComparison, bool descending = false)
        {
            this.textComparison = textComparison;
            this.descending = descending;
        }

        public int Compare(object x, object y)
        {
            // A non-string argument makes the comparison return equal, whatever the other value
            // is.
            if (!(x is string sx))
            {
                return 0;
            }

            if (!(y is string sy))
            {
                return 0;
            }

            int sourceLength1 = sx.Length;
            int sourceLength2 = sy.Length;
            int fromIndex1 = 0;
            int fromIndex2 = 0;
            while (fromIndex1 < sourceLength1 && fromIndex2 < sourceLength2)
            {
                CopyAlphaOrNumericSubstring(sx, ref fromIndex1, sourceLength1, out string substring1, out bool isNumeric1);
                CopyAlphaOrNumericSubstring(sy, ref fromIndex2, sourceLength2, out string substring2, out bool isNumeric2);

                int result;
                if (isNumeric1 && isNumeric2)
                {
                    // Stripping leading zeros lets length decide magnitude without parsing, so
                    // long runs cannot overflow. For example, "9" against "10" compares lengths 1
                    // and 2, so 9 sorts first; runs of equal length then compare digit by digit.
                    string s1 = substring1.TrimStart('0');
                    string s2 = substring2.TrimStart('0');
                    result = s1.Length.CompareTo(s2.Length);
                    if (result == 0)
                    {
                        result = s1.CompareTo(s2);
                        if (result == 0)
                        {
                            // Equal values with different padding, such as "007" and "7", are
                            // split by raw length, and the shorter one comes first.
                            result = substring1.Length.CompareTo(substring2.Length);
                        }
                    }
                }
                else
                {
                    // A digit run paired with a non-digit run also lands here and compares as
                    // plain text.
                    result = string.Compare(substring1, substring2, textComparison);
                }

                if (result != 0)
                {
                    return descending ? -result : result;
                }
            }

            // This is reached only when every compared run pair was equal, and the shorter string
            // then comes first. For example, "ab" against "ab1" gives 2 - 3 = -1.
            return descending ? sourceLength2 - sourceLength1 : sourceLength1 - sourceLength2;
        }

        /// <summary>
        /// Takes the longest run from fromIndex whose characters are all digits or all non-digits
        /// by char.IsDigit, and moves fromIndex just past it. At or beyond the end it yields an
        /// empty, non-numeric run.
        /// </summary>
        private void CopyAlphaOrNumericSubstring(string source, ref int fromIndex, int sourceLength, out string substring, out bool isNumeric)
        {
            if (fromIndex >= sourceLength)
            {
                substring = string.Empty;
                isNumeric = false;
                return;
            }

            char firstChar = source[fromIndex];
            isNumeric = char.IsDigit(firstChar);

            for (int i = fromIndex + 1; i < sourceLength; ++i)
            {
                char ch = source[i];
                if (isNumeric != char.IsDigit(ch))
                {
                    substring = source.Substring(fromIndex, i - fromIndex);
                    fromIndex = i;
                    return;
                }
            }

            substring = source.Substring(fromIndex);
            fromIndex = sourceLength;
        }
    }
}
