using System;
using System.Collections.Generic;
using DXP;

namespace Melnotro.Vcs.SVN.Unicode.Utils
{
    /// <summary>Path and URL helpers: local paths use backslashes, repository paths slashes.</summary>
    public static class SVNUtil
    {
        public static string SlashesToBackSlashes(string path) => path?.Replace('/', '\\');

        public static string BackSlashesToSlashes(string path) => path?.Replace('\\', '/');

        public static string IncludeTrailingPathDelimiter(string path) => DXP.Utils.AddSlash(path ?? string.Empty, '\\');

        public static string RemoveSlash(string path) => path?.TrimEnd('\\', '/');

        public static string URLDecode(string url) => Uri.UnescapeDataString(url ?? string.Empty);

        /// <summary>The path below the base folder; a path outside it stays whole.</summary>
        public static string ExtractRelativePath(string basePath, string path)
        {
            return path.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) ? path.Substring(basePath.Length) : path;
        }

        /// <summary>Appends a sub directory with one separator between; an empty one leaves the path as it is.</summary>
        public static string AppendSubDirectory(string path, string subDirectory, char separator)
        {
            if (string.IsNullOrEmpty(subDirectory))
                return path;
            if (string.IsNullOrEmpty(path))
                return subDirectory;
            return path.TrimEnd(separator) + separator + subDirectory.TrimStart(separator);
        }

        public static TaskDialogResult ConfirmNoYesCancel(string message)
        {
            var answer = DXP.Utils.RunTaskDialog("Confirm", message, new List<string> { "Yes", "No" }, TaskDialogIcon.Question, true);
            return answer == TaskDialogResult.CustomButton_1 ? TaskDialogResult.Yes
                : answer == TaskDialogResult.CustomButton_2 ? TaskDialogResult.No : TaskDialogResult.Cancel;
        }
    }
}
