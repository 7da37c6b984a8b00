// Stand-in for the host BOM engine's Melnotro.BOM.Export.FileUtils.
using System.IO;

namespace Melnotro.BOM.Export
{
    public static class FileUtils
    {
        /// <summary>Creates the file, and any folder missing on its path.</summary>
        public static FileStream CreateWithDirectories(string fileName)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
            Directory.CreateDirectory(folder);
            return File.Create(fileName);
        }
    }
}
