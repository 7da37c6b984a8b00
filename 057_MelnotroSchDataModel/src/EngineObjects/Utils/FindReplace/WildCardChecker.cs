/*
 * Matches text against patterns using ? and *, case-sensitively and by ordinal comparison. A
 * pattern without * must match the text character by character at equal length. A pattern with *
 * is split into segments at each *. The first segment is anchored at the start, the last at the
 * end, and middle segments are searched left to right, each one consuming the text up to its
 * match. The split segments are cached in the instance, keyed by the last pattern seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.FindReplace
{
    // WildCardChecker
    // The ? wildcard matches any single character.
    // The * wildcard matches zero or more characters.
    public class WildCardChecker
    {
        private readonly List<string> segments;
        private string curToFind;

        public WildCardChecker()
        {
            segments = new List<string>();
        }

        /// <summary>
        /// Returns the first index in text where wildCard matches with ? standing for any
        /// character, or -1. Example: "a?c" in "xxabc" fails at 0 and 1, matches at 2, and returns
        /// 2.
        /// </summary>
        private static int WildCardPos(string wildCard, string text)
        {             
            if (!wildCard.Contains("?"))
                return text.IndexOf(wildCard, StringComparison.Ordinal);

            // Starts at -1 because it is incremented after every attempt, including the successful
            // one.
            int numIter = -1;        
            bool result = false;
            while (text.Length >= wildCard.Length && !result)
            {
                result = true;
                int i = 0;
                do
                {
                    if (wildCard[i] != text[i] && wildCard[i] != '?')
                        result = false;
                    i++;
                } while ((i < wildCard.Length) && result);

                text = text.Remove(0, 1);
                numIter++;
            }
            if (!result)
                return -1;
            return numIter;
        }

        private static bool CheckAgainstWildCard_Simple(string toFind, string findIn)
        {
            // The lengths must be equal: "a?c" matches "abc" but not "abcd".
            if (toFind.Length != findIn.Length)
                return false;

            if (toFind.Where((t, i) => t != '?' && t != findIn[i]).Any())
                return false;
            return true;
        }

        private bool CheckAgainstWildCard_Complex(string findIn)
        {
            // Example: "ab*cd*ef" against "abXXcdYYef" gives segments ab, cd and ef. "ab" matches
            // at the start, leaving "XXcdYYef". "cd" is found at 2, leaving "YYef". "ef" matches
            // the tail, so the result is true. Empty segments from a leading or trailing * are
            // skipped.
            for (int i = 0; i < segments.Count; i++)
            {
                string segment = segments[i];
                if (!string.IsNullOrEmpty(segment))
                {
                    // Fails early, before the Substring calls below could throw on text that is
                    // too short.
                    if (segment.Length > findIn.Length)
                        return false;

                    if (i == 0)
                    {
                        int pos = WildCardPos(segment, findIn.Substring(0, segment.Length));
                        if (pos == -1)
                            return false;
                        findIn = findIn.Substring(pos + segment.Length);
                    }
                    else if (i == segments.Count - 1)
                    {
                        int pos = WildCardPos(segment, findIn.Substring(findIn.Length - segment.Length));
                        if (pos == -1)
                            return false;
                        findIn = findIn.Substring(pos + segment.Length);
                    }
                    else
                    {
                        int pos = WildCardPos(segment, findIn);
                        if (pos == -1)
                            return false;
                        findIn = findIn.Substring(pos + segment.Length);
                    }
                }
            }
            return true;
        }

        public bool CheckAgainstWildCard(string toFind, string findIn)
        {
            // A null or empty pattern, or a lone *, matches any text, including null.
            if (string.IsNullOrEmpty(toFind) || toFind.Equals("*"))
                return true;

            if (!toFind.Contains("*"))
            {
                return CheckAgainstWildCard_Simple(toFind, findIn);
            }

            // Re-splits only when the pattern changes, so repeated checks with one pattern reuse
            // the cached segments.
            if (!string.Equals(toFind, curToFind, StringComparison.Ordinal))  // cache this
            {
                curToFind = toFind;
                segments.Clear();
                segments.AddRange(toFind.Split('*'));
            }
            return CheckAgainstWildCard_Complex(findIn);

        }
    }
}
