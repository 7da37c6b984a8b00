/*
 * Provides small extension helpers for paths, text, sets, sequences and change classification. The
 * two Assume methods compare the presence of an old and a new object to decide whether a change is
 * an addition, a removal or a match, and GetItemsByKind filters a container's items by kind text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Melnotro.Comparison.Helpers
{
    public static class CommonHelper
    {
        /// <summary>
        /// Both paths must be absolute, since new Uri throws on a relative string, and null or
        /// empty input throws ArgumentNullException. The base is read as a file unless it ends with
        /// a separator, so C:\a\b to C:\a\c\d.txt gives c\d.txt, while C:\a\b\ gives ..\c\d.txt.
        /// </summary>
        public static string GetRelativePath(string fromPath, string toPath)
        {
            if (string.IsNullOrEmpty(fromPath))
            {
                throw new ArgumentNullException("fromPath");
            }

            if (string.IsNullOrEmpty(toPath))
            {
                throw new ArgumentNullException("toPath");
            }

            Uri fromUri = new Uri(fromPath);
            Uri toUri = new Uri(toPath);

            if (fromUri.Scheme != toUri.Scheme)
            {
                return toPath;
            }

            // MakeRelativeUri escapes characters such as spaces and uses forward slashes, so the
            // text is unescaped and, for file paths, turned back into native separators.
            string relativeUri = Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString());
            if (toUri.Scheme.Equals("file", StringComparison.InvariantCultureIgnoreCase))
            {
                relativeUri = relativeUri.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            }
            return relativeUri;
        }

        public static bool SameText(this string str1, string str2)
        {
            return string.Equals(str1, str2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// An empty set gives false, and a null entry in set throws because Equals is called on the
        /// entry.
        /// </summary>
        public static bool InSet<T>(this T value, params T[] set)
        {
            foreach (T element in set)
            {
                if (element.Equals(value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses a cheap Count when the sequence is a collection. Otherwise Any() starts enumerating
        /// a lazy sequence, though it pulls at most one element.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            if (enumerable == null)
            {
                return true;
            }

            if (enumerable is ICollection collection)
            {
                return collection.Count == 0;
            }

            if (enumerable is ICollection<T> genericCollection)
            {
                return genericCollection.Count == 0;
            }

            return enumerable.Any() == false;
        }

        /// <summary>
        /// AsEnumerable makes the argument an IEnumerable&lt;T&gt;, so the call binds to
        /// Enumerable.Concat rather than to this params overload, which would otherwise match the
        /// array and call itself.
        /// </summary>
        public static IEnumerable<T> Concat<T>(this IEnumerable<T> enumerable, params T[] items) =>
            enumerable.Concat(items.AsEnumerable());

        /// <summary>
        /// A null or empty source gives null when emptyToNull is set, otherwise an empty array.
        /// </summary>
        public static T[] ToArray<T>(this IEnumerable<T> source, bool emptyToNull)
        {
            if (source.IsNullOrEmpty())
            {
                return emptyToNull ? null : new T[0];
            }

            return source.ToArray();
        }

        /// <summary>
        /// A missing first object means Added, a missing second means Removed, and both present
        /// means Updated; both missing throws. Non-nullable value types are never null here, so
        /// they always give Updated.
        /// </summary>
        public static Contracts.ChangesKind AssumeChangesKind<T>(T obj1, T obj2)
        {
            bool is1Null = ReferenceEquals(obj1, null);
            bool is2Null = ReferenceEquals(obj2, null);

            if (is1Null && !is2Null)
            {
                return Contracts.ChangesKind.Added;
            }

            if (!is1Null && is2Null)
            {
                return Contracts.ChangesKind.Removed;
            }

            if (!is1Null && !is2Null)
            {
                return Contracts.ChangesKind.Updated;
            }

            throw new ArgumentNullException("obj1 == null && obj2 == null");
        }

        /// <summary>
        /// Follows the same presence rules, except that both present means NotChanged.
        /// </summary>
        public static Contracts.NetItemChangesKind AssumeNetItemChangesKind<T>(T obj1, T obj2)
        {
            bool is1Null = ReferenceEquals(obj1, null);
            bool is2Null = ReferenceEquals(obj2, null);

            if (is1Null && !is2Null)
            {
                return Contracts.NetItemChangesKind.Added;
            }

            if (!is1Null && is2Null)
            {
                return Contracts.NetItemChangesKind.Removed;
            }

            if (!is1Null && !is2Null)
            {
                return Contracts.NetItemChangesKind.NotChanged;
            }

            throw new ArgumentNullException("obj1 == null && obj2 == null");
        }

        public static IEnumerable<Contracts.Report.IChangesContainer> GetItemsByKind(this Contracts.Report.IChangesContainer container,
            string itemKind)
        {
            // The filter is lazy and ignores case, matching text ordinally.
            return container.Items.Where(i =>
                string.Equals(i.ObjectKindStr, itemKind, StringComparison.OrdinalIgnoreCase));
        }
    }
}
