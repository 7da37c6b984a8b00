/*
 * Adds a string extension that replaces every occurrence of any of a set of characters with a
 * single character. For example, "a/b:c" with '/' and ':' replaced by '_' gives "a_b_c".
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.Helpers
{
    internal static class StringExtensions
    {
        public static string MultiReplace(this string original, char[] oldChars, char newChar)
        {
            if (original == null)
            {
                throw new ArgumentNullException(nameof(original));
            }
            if (oldChars == null)
            {
                throw new ArgumentNullException(nameof(oldChars));
            }

            var resultString = new StringBuilder(original);
            // The hash set makes each check constant-time. Duplicates in oldChars are harmless,
            // and an empty array returns the text unchanged.
            var oldCharsHashSet = new HashSet<char>(oldChars);
            for (int i = 0; i < resultString.Length; i++)
            {
                var @char = resultString[i];
                if (oldCharsHashSet.Contains(@char))
                {
                    resultString[i] = newChar;
                }
            }
            return resultString.ToString();
        }
    }
}
