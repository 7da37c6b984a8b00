using System;

namespace KiCadStringUtil
{
    internal static class StringUtils
    {
        /// <summary>
        /// The text after the first separator, or empty when there is none.
        /// </summary>
        public static string After(string value, string separator)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            int index = value.IndexOf(separator, StringComparison.Ordinal);
            return index < 0 ? string.Empty : value.Substring(index + separator.Length);
        }

        /// <summary>
        /// The text before the first separator; without one, the whole text when wholeIfMissing is set,
        /// else empty.
        /// </summary>
        public static string Before(string value, string separator, bool wholeIfMissing)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            int index = value.IndexOf(separator, StringComparison.Ordinal);
            return index < 0 ? (wholeIfMissing ? value : string.Empty) : value.Substring(0, index);
        }

        /// <summary>
        /// Field number index (from 0) of a separator-delimited line, or empty.
        /// </summary>
        public static string GetDsvField(string value, string separator, int index)
        {
            if (value == null) return string.Empty;
            string[] fields = value.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);
            return index >= 0 && index < fields.Length ? fields[index] : string.Empty;
        }

        /// <summary>
        /// Splits "Library:Name" into its library and name; a name without library gives an empty
        /// library. False when no name is left.
        /// </summary>
        public static bool SplitComponentName(string fullName, out string library, out string name)
        {
            library = string.Empty;
            name = fullName ?? string.Empty;
            int index = name.IndexOf(':');
            if (index >= 0)
            {
                library = name.Substring(0, index);
                name = name.Substring(index + 1);
            }
            return name.Length > 0;
        }

        public static string TrimQuotes(this string value)
        {
            if (value != null && value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
            {
                return value.Substring(1, value.Length - 2);
            }
            return value;
        }

        /// <summary>
        /// The line at index, or empty past the end of the file.
        /// </summary>
        public static string SecureGetAt(this string[] lines, int index)
        {
            return index >= 0 && index < lines.Length ? lines[index] : string.Empty;
        }
    }
}
