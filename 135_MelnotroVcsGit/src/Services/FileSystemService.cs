/*
 * File checks built on System.IO.
 */
using System.IO;
using Melnotro.Vcs.Git.Contracts.Interfaces.Services;

namespace Melnotro.Vcs.Git.Services
{
    public class FileSystemService : IFileSystemService
    {
        public bool IsFileExists(string path) => File.Exists(path);

        public string EnsureEndsWithSlash(string path)
        {
            // Appends the platform separator only when missing: on Windows "C:\Work" becomes
            // "C:\Work\", and "C:\Work\" is returned unchanged.
            return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
        }
    }
}
