// Stand-in for the host's version-control helper Melnotro.VersionControl.Contracts.Models.Helpers.FileHelpers.
using System;
using System.IO;

namespace Melnotro.VersionControl.Contracts.Models.Helpers
{
    public static class FileHelpers
    {
        /// <summary>Two paths name the same file when their full paths match without regard to case, as on Windows.</summary>
        public static bool IsSameFile(string first, string second) =>
            string.Equals(Path.GetFullPath(first), Path.GetFullPath(second), StringComparison.OrdinalIgnoreCase);
    }
}
