// Stand-in for the host SDK's VCS.VCSUtils: repository look-ups on the local disk.
using System.IO;

namespace VCS
{
    public static class VCSUtils
    {
        /// <summary>How many working copies (a .git or .svn folder) hold the folder: itself and its parents.</summary>
        public static int GetRepositoryCount(string folderPath)
        {
            int count = 0;
            for (var folder = new DirectoryInfo(folderPath); folder != null; folder = folder.Parent)
            {
                if (Directory.Exists(Path.Combine(folder.FullName, ".git")) || Directory.Exists(Path.Combine(folder.FullName, ".svn")))
                    count++;
            }
            return count;
        }
    }
}
