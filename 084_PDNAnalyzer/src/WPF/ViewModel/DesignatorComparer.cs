/*
 * Compares designators by splitting each one into leading non-digits, a digit run and the rest,
 * and comparing those three parts in order. For example, "R2" and "R10" share "R", and then 2 < 10
 * decides.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace PDNAnalyzer.WPF.ViewModel
{
    /// <summary>
    /// Orders designators by their letters, then by their number: R2 before R10.
    /// </summary>
    public class DesignatorComparer : IComparer<string>
    {
        /// <summary>
        /// Every group can be empty, so every string matches.
        /// </summary>
        private static readonly Regex Parts = new Regex(@"^(\D*)(\d*)(.*)$");

        public int Compare(string x, string y)
        {
            // Null is compared as an empty string.
            Match first = Parts.Match(x ?? ""), second = Parts.Match(y ?? "");
            int result = string.Compare(first.Groups[1].Value, second.Groups[1].Value, StringComparison.OrdinalIgnoreCase);
            if (result == 0)
            {
                long firstNumber, secondNumber;
                // A missing digit run, or one too long for a long, fails to parse and leaves 0, so
                // "R" and "R0" compare equal.
                long.TryParse(first.Groups[2].Value, out firstNumber);
                long.TryParse(second.Groups[2].Value, out secondNumber);
                result = firstNumber.CompareTo(secondNumber);
            }
            // Ties go to the rest of the text, ignoring case: "U1a" equals "U1A" and comes before
            // "U1b".
            return result != 0 ? result : string.Compare(first.Groups[3].Value, second.Groups[3].Value, StringComparison.OrdinalIgnoreCase);
        }
    }
}
