/*
 * Reports whether text contains any char below 32 or above 127, so control characters count as
 * well as non-ASCII letters. Example: "a\tb" gives true because tab is 9, and null or an empty
 * string gives false.
 */
namespace Melnotro.ProjectDialogs.UI.Core
{
    internal static class StringExtensions
    {
        public static bool ContainsNationalChars(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            foreach (char c in text)
            {
                if (c < 32 || c > 127)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
