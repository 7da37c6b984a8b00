/*
 * Wraps Path.Combine so that an ArgumentException, including ArgumentNullException for a null
 * part, becomes a false return and leaves path as an empty string.
 */
using System;
using System.IO;

using JetBrains.Annotations;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog.Helpers
{
    internal static class PathHelper
    {
        public static bool TryCombine(string path1, string path2, [CanBeNull] out string path)
        {
            path = string.Empty;
            try
            {
                path = Path.Combine(path1, path2);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
