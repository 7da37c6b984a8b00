/*
 * Lists the library files under a folder by file extension, optionally searching subfolders as
 * well.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Melnotro.Edp.ComponentSearch.View.Services
{
    /// <summary>
    /// The library files found under the folders the user searches in.
    /// </summary>
    public class LocalLibraryManager
    {
        /// <summary>
        /// Extensions are matched as case-insensitive suffixes, so a file ending in .intlib also
        /// counts.
        /// </summary>
        private static readonly string[] LibraryExtensions = { ".IntLib", ".SchLib", ".PcbLib", ".DBLib", ".SVNDBLib" };

        public IReadOnlyList<string> FindLibraries(string folder, bool includeSubfolders)
        {
            // A folder that does not exist, or a null path, gives an empty list instead of an
            // exception from the enumeration.
            if (!Directory.Exists(folder))
            {
                return new string[0];
            }

            return Directory.EnumerateFiles(folder, "*.*", includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                            .Where(f => LibraryExtensions.Any(e => f.EndsWith(e, System.StringComparison.OrdinalIgnoreCase)))
                            .ToList();
        }
    }
}
