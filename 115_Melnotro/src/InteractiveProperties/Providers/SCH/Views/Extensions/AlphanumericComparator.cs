/*
 * Compares strings in natural order by splitting each into runs of digits and runs of non-digits
 * and comparing them run by run. Two digit runs compare by numeric value; any other pair compares
 * as text, ordinally or ignoring case in the invariant culture, as the constructor flag selects.
 * The first unequal pair decides the result, and a string whose runs end first sorts before the
 * other.
 */
using System.Collections.Generic;

namespace InteractiveProperties.Providers.SCH.Views.Extensions
{
    using System;
    using System.Text;

    public class AlphanumericComparator : IComparer<string>
    {
        private bool ignoreCase;

        public AlphanumericComparator(bool ignoreCase = false)
        {
            this.ignoreCase = ignoreCase;
        }
 
        /// <summary>
        /// True when both characters are digits or both are non-digits, meaning they belong to the
        /// same run.
        /// </summary>
        private bool InChunk(char ch, char otherCh)
        {
            var ch1 = char.IsDigit(ch);
            var ch2 = char.IsDigit(otherCh);
            return (ch1 && ch2) || (!ch1 && !ch2);
        } 

        /// <summary>
        /// Example: "file2" against "file10" gives runs "file"/"file" (equal), then 2 against 10
        /// numerically, so the result is -1, whereas ordinal text order would put "file10" first.
        /// </summary>
        public int Compare(string s1, string s2)
        {
            // A null on either side counts as equal to anything, including a non-null string.
            if (s1 == null || s2 == null)
            {
                return 0;
            }
 
            var thisMarker = 0;
            var thatMarker = 0;

            while (thisMarker < s1.Length || thatMarker < s2.Length)
            {
                // Reached only when s1 is used up while s2 still has characters, so a string that
                // is a run-wise prefix of the other sorts first.
                if (thisMarker >= s1.Length)
                {
                    return -1;
                } 

                if (thatMarker >= s2.Length)
                {
                    return 1;
                }

                var thisCh = s1[thisMarker];
                var thatCh = s2[thatMarker];

                var thisChunk = new StringBuilder();
                var thatChunk = new StringBuilder();

                // Builds the next run and stops where digit and non-digit meet. A digit run is
                // capped at 16 characters, so a longer number is split into consecutive chunks and
                // Convert.ToInt64 stays within range, since long holds up to 19 digits.
                while (thisMarker < s1.Length && (thisChunk.Length == 0 || InChunk(thisCh, thisChunk[0])))
                {
                    // Exception Number being too big.  If that happens just do string comparison
                    if(char.IsDigit(thisCh) && thisChunk.Length == 16)
                        break;
                    
                    thisChunk.Append(thisCh);
                    thisMarker++;

                    if (thisMarker < s1.Length)
                    {
                        thisCh = s1[thisMarker];
                    }
                }

                while (thatMarker < s2.Length && (thatChunk.Length == 0 || InChunk(thatCh, thatChunk[0])))
                {
                    // Exception Number being too big.  If that happens just do string comparison
                    if(char.IsDigit(thatCh) && thatChunk.Length == 16)
                        break;
                    
                    thatChunk.Append(thatCh);
                    thatMarker++;

                    if (thatMarker < s2.Length)
                    {
                        thatCh = s2[thatMarker];
                    }
                }

                var result = 0;

                // If both chunks contain numeric characters, sort them numerically
                if (char.IsDigit(thisChunk[0]) && char.IsDigit(thatChunk[0]))
                {
                    // Leading zeros drop out here, so "007" and "7" compare equal and the loop
                    // moves on to the next runs.
                    var thisNumericChunk = Convert.ToInt64(thisChunk.ToString());
                    var thatNumericChunk = Convert.ToInt64(thatChunk.ToString());

                    if (thisNumericChunk < thatNumericChunk)
                    {
                        result = -1;
                    }

                    if (thisNumericChunk > thatNumericChunk)
                    {
                        result = 1;
                    }
                }
                else
                {
                    // The ignore-case flag applies only to non-numeric runs.
                    var comparisonType = ignoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.Ordinal;
                    
                    result = string.Compare(thisChunk.ToString(), thatChunk.ToString(), comparisonType);
                }

                if (result != 0)
                {
                    return result;
                }
            }

            return 0;
        }
    }
}
