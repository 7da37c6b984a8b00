using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Base.Utils
{
    public class AlphaNumericComparatorFast : IComparer<string>
    {
        public static AlphaNumericComparatorFast Instance { get; } = new AlphaNumericComparatorFast();

        /// <summary>
        /// Nulls sort before all strings. Digit runs compare by numeric value and sort before
        /// non-digits. Other characters compare by lowercase value, and letter case only breaks
        /// ties.
        /// </summary>
        public int Compare(string s1, string s2)
        {
            if (s1 == null)
            {
                if (s2 != null)
                {
                    return -1;
                }

                // If both are null, then NULL == NULL 
                return 0;
            }

            if (s2 == null)
            {
                return 1;
            }

            var len1 = s1.Length;
            var len2 = s2.Length;
            var marker1 = 0;
            var marker2 = 0;
            var casecomp = 0;

            while (marker1 < len1 && marker2 < len2)
            {
                var ch1 = s1[marker1];
                var ch2 = s2[marker2];

                // Walk initial non-digit characters
                if (!char.IsDigit(ch1) && !char.IsDigit(ch2))
                {
                    if (ch1 != ch2)
                    {
                        // Compare ignoring case
                        var ch1Upper = char.ToLower(ch1);
                        var ch2Upper = char.ToLower(ch2);
                        if (ch1Upper == ch2Upper)
                        {
                            // Check for case difference and save that state for the end result
                            if (casecomp == 0)
                            {
                                // Only the first case difference is kept. A lowercase letter in s1
                                // makes s1 sort first, so "a" comes before "A".
                                casecomp = char.IsLower(ch1) ? -1 : 1;
                            }
                        }
                        else
                        {
                            return ch1Upper - ch2Upper;
                        }
                    }

                    marker1++;
                    marker2++;
                }
                else if (char.IsDigit(ch1) && char.IsDigit(ch2))
                {
                    // Possible Integer compare
                    var zeroCount1 = marker1;
                    // Advances the marker past the whole digit run, which leaves the loop's index
                    // positioned after the number.
                    while (++marker1 < len1 && char.IsDigit(s1[marker1]))
                    {
                    }

                    while (zeroCount1 < marker1 && s1[zeroCount1] == '0')
                    {
                        zeroCount1++;
                    } // Skip leading zeros

                    var zeroCount2 = marker2;
                    while (++marker2 < len2 && char.IsDigit(s2[marker2]))
                    {
                    }

                    while (zeroCount2 < marker2 && s2[zeroCount2] == '0')
                    {
                        zeroCount2++;
                    } // Skip leading zeros

                    // Once leading zeros are dropped, a longer run of significant digits is the
                    // bigger number. This handles numbers of any length with no overflow.
                    var diff = (marker1 - zeroCount1) - (marker2 - zeroCount2);

                    if (diff != 0) return diff;

                    // The runs are equal in length here, so comparing digit by digit decides the
                    // value. Equal values with different numbers of leading zeros, such as "007"
                    // and "7", still compare equal.
                    while (zeroCount1 < marker1)
                    {
                        diff = s1[zeroCount1] - s2[zeroCount2];
                        if (diff != 0) return diff;

                        zeroCount1++;
                        zeroCount2++;
                    }
                }
                else // One is numeric (always less than one that is not numeric)
                {
                    if (char.IsDigit(ch1)) return -1;
                    else return 1;
                }
            }

            // One string is exhausted prematurely
            if (marker1 < len1) // First string longer
            {
                return 1;
            }

            if (marker2 < len2) // Second string longer
            {
                return -1;
            }

            // Check if string only differs by case, then lowercase string sorts before upper-cased
            if (casecomp == 0)
            {
                // Strings reaching this point differ only in numeric leading zeros, so the one
                // with fewer zeros sorts first.
                return s1.Length - s2.Length; // Strings differs only by length
            }

            return casecomp;
        }
    }
}
