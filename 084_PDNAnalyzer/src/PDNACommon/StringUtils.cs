using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace PDNA.Common
{
    public static class StringUtils
    {
        /// <summary>
        /// The kinds of number a number text box takes.
        /// </summary>
        public enum NumberTextType
        {
            Integer,
            Real
        }

        /// <summary>
        /// The MD5 hash of the text's UTF-8 bytes in Base64, so callers strip '=' and '/' to use it
        /// in HTML ids and links.
        /// </summary>
        public static string CalculateMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(input)));
            }
        }

        private static readonly string[] Prefixes = { "p", "n", "µ", "m", "", "k", "M", "G" };

        /// <summary>
        /// The value with the given significant digits and an engineering prefix: 0.00125 with 3
        /// gives "1.25m", 3.3 gives "3.3", 1500 gives "1.5k".
        /// </summary>
        public static string DoubleToEngineerString(this double value, int significantCount)
        {
            if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
            int exponent = (int)Math.Floor(Math.Log10(Math.Abs(value)) / 3) * 3;
            exponent = Math.Max(-12, Math.Min(9, exponent));
            double scaled = value / Math.Pow(10, exponent);
            int digits = Math.Max(0, significantCount - 1 - (int)Math.Floor(Math.Log10(Math.Abs(scaled))));
            return Math.Round(scaled, Math.Min(15, digits)).ToString(CultureInfo.InvariantCulture) + Prefixes[exponent / 3 + 4];
        }

        /// <summary>
        /// Pin designators, numbered runs joined: "1", "2", "3", "5", "A1" gives "1-3,5,A1".
        /// </summary>
        public static string GroupDesignators(List<string> designators)
        {
            var numbers = designators.Where(x => int.TryParse(x, out _)).Select(int.Parse).OrderBy(x => x).ToList();
            var groups = new List<string>();
            for (int i = 0; i < numbers.Count; i++)
            {
                int start = numbers[i];
                while (i + 1 < numbers.Count && numbers[i + 1] == numbers[i] + 1)
                {
                    i++;
                }
                groups.Add(start == numbers[i] ? start.ToString() : start + "-" + numbers[i]);
            }
            groups.AddRange(designators.Where(x => !int.TryParse(x, out _)).OrderBy(x => x, StringComparer.OrdinalIgnoreCase));
            return string.Join(",", groups);
        }

        /// <summary>
        /// The time as it can stand in a file name: 2024-03-05_14-07-09.
        /// </summary>
        public static string DateTimeToCorrectFilePath(DateTime time)
        {
            return time.ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The number padded with zeros to the width: 7 and 3 give "007".
        /// </summary>
        public static string IntToStrWidthLength(int value, int width)
        {
            return value.ToString(CultureInfo.InvariantCulture).PadLeft(width, '0');
        }

        /// <summary>
        /// False with a message when the text is no whole number.
        /// </summary>
        public static bool TryParseIntString(string text, out int value, out string errorMessage)
        {
            bool parsed = int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            errorMessage = parsed ? "" : "\"" + text + "\" is not a whole number";
            return parsed;
        }
    }
}
