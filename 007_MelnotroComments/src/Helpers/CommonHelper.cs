/*
 * Small extension and utility methods for string comparison, null and empty checks, de-duplication
 * and hash-code combining, plus deriving a document type label for analytics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Dxp.Classes.Utils;

namespace Melnotro.Comments.Helpers
{
    public static class CommonHelper
    {
        public static bool SameText(this string str1, string str2)
        {
            return string.Equals(str1, str2, StringComparison.OrdinalIgnoreCase);
        }

        public static string AsNullIfEmpty(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }

            return str;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison with Guid.Empty in its default hyphenated form, so
        /// the empty GUID written in any other format does not match.
        /// </summary>
        public static bool IsNullOrEmptyGuid(this string str)
        {
            return string.IsNullOrEmpty(str) || str.Equals($"{Guid.Empty}");
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            if (enumerable == null)
            {
                return true;
            }

            // Collections report their count directly, so only other sequences are enumerated, and
            // then only up to the first element.
            if (enumerable is ICollection collection)
			{
				return collection.Count == 0;
            }
            
            if (enumerable is ICollection<T> genericCollection)
			{
				return genericCollection.Count == 0;
            }

            return !enumerable.Any();
        }

        /// <summary>
        /// Lazy: keeps the first element seen for each key, using the key type's default equality,
        /// and skips later elements with the same key.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var keys = new HashSet<TKey>();
            foreach (var element in source)
            {
                var key = keySelector(element);
                if (keys.Add(key))
                {
                    yield return element;
                }
            }
        }

        public static int CombineHashCodes(int h1, int h2)
        {
            // Shifting h1 left by 5 and adding h1 multiplies it by 33 before the XOR; for h1 = 1
            // and h2 = 2 this gives 33 ^ 2 = 35.
            return (((h1 << 5) + h1) ^ h2);
        }

        /// <summary>
        /// Folds the codes from left to right. At least one code is required, because codes[0] is
        /// read without a check.
        /// </summary>
        public static int CombineHashCodes(params int[] codes)
        {
            int result = codes[0];
            for (int i = 1; i < codes.Length; i++)
            {
                result = CombineHashCodes(result, codes[i]);
            }
            return result;
        }

        public static int GetHashCode<T>(T t)
        {
            return EqualityComparer<T>.Default.GetHashCode(t);
        }

        public static int CombineHashCodes<T1, T2, T3>(T1 t1, T2 t2, T3 t3)
        {
            return CombineHashCodes(GetHashCode(t1), GetHashCode(t2), GetHashCode(t3));
        }

        public static string GetDocumentTypeForAnalytics(string documentName)
        {
            // For "Board.PcbDoc" the extension ".PCBDOC" becomes "PCBDOC" once the leading dot is
            // dropped; a name with no extension, or a null name, gives the fallback label.
            string extension = Path.GetExtension(documentName)?.ToUpperInvariant();

            if (!string.IsNullOrEmpty(extension))
            {
                return extension.Substring(1);
            }

            return "UnknownDocumentType";
        }
    }
}
