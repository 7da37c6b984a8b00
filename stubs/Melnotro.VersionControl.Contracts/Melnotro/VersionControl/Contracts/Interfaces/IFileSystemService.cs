// Stand-in for the host's version-control contract Melnotro.VersionControl.Contracts.Interfaces.IFileSystemService.
using System.Collections.Generic;
using System.IO;
using Melnotro.VersionControl.Contracts.Models;

namespace Melnotro.VersionControl.Contracts.Interfaces
{
    public interface IFileSystemService
    {
        bool IsDirectoryExists(string path);
        bool IsDirectory(string path);
        bool IsFileExists(string path);
        bool IsHiddenPath(string path);
        bool IsReadOnly(string path);
        IEnumerable<string> GetFiles(string folderPath, bool recursive);
        FileAttributes GetAttributes(string path);
        void SetFileAttributes(string path, FileAttributes attributes);
        void SetFileProperties(FileModel fileModel);
        void DeleteFile(string path);
    }
}
