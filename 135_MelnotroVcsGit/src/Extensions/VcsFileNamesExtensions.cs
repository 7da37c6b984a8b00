/*
 * Bridges the host's file-name lists and .NET strings, and converts path separators between Git's
 * form and the local form.
 */
using System.Collections.Generic;
using System.IO;
using DXP;

namespace Melnotro.Vcs.Git.Extensions
{
    public static class VcsFileNamesExtensions
    {
        public static List<string> ToList(this IVcsFileNames fileNames)
        {
            var result = new List<string>();
            // A null list reads as count zero, so the result is an empty list rather than an
            // exception.
            for (int i = 0, count = fileNames?.GetCount() ?? 0; i < count; i++)
            {
                result.Add(fileNames.GetItems(i));
            }
            return result;
        }

        public static void AddRange(this IVcsFileNames fileNames, IEnumerable<string> items)
        {
            // items must not be null; each entry is passed to Add in order.
            foreach (var item in items)
            {
                fileNames.Add(item);
            }
        }

        /// <summary>Git's separator, as in the repository's paths.</summary>
        public static string ToUnixPathSeparator(this string path) => path?.Replace('\\', '/');

        /// <summary>The separator of local paths; on Windows a backslash.</summary>
        public static string ToWindowsPathSeparator(this string path) => path?.Replace('/', Path.DirectorySeparatorChar);
    }
}
