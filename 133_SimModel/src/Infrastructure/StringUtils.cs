using System.Collections.Generic;

namespace SimModel.Infrastructure
{
    public static class StringUtils
    {
        /// <summary>
        /// Splits text at the separators, trims the trim characters from each piece and adds the
        /// pieces that are not empty: "1, 3" gives "1" and "3".
        /// </summary>
        public static void ExtractStrings(char[] separators, char[] trimChars, string text, List<string> result)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            foreach (var piece in text.Split(separators))
            {
                var value = piece.Trim(trimChars);
                if (value.Length > 0)
                {
                    result.Add(value);
                }
            }
        }
    }
}
