using System;

namespace SDKImporter.Utils
{
    public static class StrUtils
    {
        /// <summary>
        /// Equal texts, ignoring case.
        /// </summary>
        public static bool SameText(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
