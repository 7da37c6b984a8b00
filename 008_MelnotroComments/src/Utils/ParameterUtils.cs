/*
 * Converts between "Name=Value|Name=Value" text and a dictionary, and reads typed values out of
 * that dictionary with a fallback default. Parsing and joining are close to inverses, but joining
 * writes the pairs in dictionary order with no trimming or escaping. A key that holds '|' or '=',
 * or a value that holds '|', therefore does not read back unchanged. The Process overloads take
 * the parsed dictionary, and its case-insensitive comparer makes their name look-ups ignore case.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Basic;

namespace Melnotro.Comments.Utils
{
    /// <summary>
    /// Reads and writes the "Name=Value|Name=Value" parameter strings a thread's Data field holds.
    /// </summary>
    internal static class ParameterUtils
    {
        /// <summary>
        /// Parses "a=1|b=2" into a case-insensitive dictionary with trimmed keys and values. Pairs
        /// without '=' or with an empty key are dropped, and on a duplicate key the first
        /// occurrence wins.
        /// </summary>
        public static Dictionary<string, string> ParseParametersStateString(string parameters)
        {
            var dictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(parameters))
            {
                return dictionary;
            }

            // An empty segment, such as the one in "a=1||b=2", has no '=' and is skipped.
            foreach (string pair in parameters.Split('|'))
            {
                int separatorIndex = pair.IndexOf('=');
                if (separatorIndex == -1)
                {
                    continue;
                }

                string key = pair.Substring(0, separatorIndex).Trim();
                if (key.Length > 0 && !dictionary.ContainsKey(key))
                {
                    // Only the first '=' splits the pair, so "a=b=c" stores key "a" with the value
                    // "b=c".
                    dictionary.Add(key, pair.Substring(separatorIndex + 1).Trim());
                }
            }

            return dictionary;
        }

        public static string JoinParametersIntoString(Dictionary<string, string> parameters)
        {
            var stringBuilder = new StringBuilder();
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                stringBuilder.Append(parameter.Key + "=" + parameter.Value + "|");
            }

            // The trailing '|' is removed.
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Length--;
            }

            return stringBuilder.ToString();
        }

        public static void Process(Dictionary<string, string> values, string propName, out string value, string defaultValue)
        {
            // TryGetValue sets value to null on a miss, so the default has to be assigned here.
            if (!values.TryGetValue(propName, out value))
            {
                value = defaultValue;
            }
        }

        public static void Process(Dictionary<string, string> values, string propName, out int value, int defaultValue)
        {
            // An unparseable value falls back to the default, the same as a missing key.
            if (!values.TryGetValue(propName, out var text) || !int.TryParse(text, out value))
            {
                value = defaultValue;
            }
        }

        public static void Process(Dictionary<string, string> values, string propName, out bool value, bool defaultValue)
        {
            // Any text other than "True" in any case, including "1" or "yes", reads as false; only
            // a missing key gives the default.
            value = values.TryGetValue(propName, out string text)
                ? text.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase)
                : defaultValue;
        }

        public static void Process(Dictionary<string, string> values, string propNameLeft, string propNameTop,
            string propNameRight, string propNameBottom, out TCoordRect value)
        {
            // Each missing or unparseable side becomes 0, so a string holding only the left key
            // gives a rectangle with Left set and the other three sides at 0.
            Process(values, propNameLeft, out int left, 0);
            Process(values, propNameTop, out int top, 0);
            Process(values, propNameRight, out int right, 0);
            Process(values, propNameBottom, out int bottom, 0);
            value = new TCoordRect { Left = left, Top = top, Right = right, Bottom = bottom };
        }
    }
}
