/*
 * Folder helpers: DeleteFolderIfExists recursively removes a directory, does nothing when it is
 * absent, and turns any deletion failure into a generic exception naming the folder, dropping the
 * original error; CreateFolderIfNotExist creates a missing directory.
 */
using System;
using System.IO;

namespace Melnotro.Ansys.Exporter
{
    public static class FileUtils
    {
        public static void DeleteFolderIfExists(string folderPath)
        {
            if (!Directory.Exists(folderPath))
                return;
            try
            {
                Directory.Delete(folderPath, true);
            }
            catch (Exception)
            {
                throw new Exception("Cannot delete folder \"" + folderPath +
                 "\". Check that you have rights to delete this folder and it's not locked.");
            }
        }
        public static void CreateFolderIfNotExist(string folderPath)
        {
            if (!Directory.Exists(folderPath))
                Directory.CreateDirectory(folderPath);
        }
    }
}
