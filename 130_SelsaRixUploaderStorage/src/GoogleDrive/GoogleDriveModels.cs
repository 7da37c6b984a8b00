/*
 * Plain data shapes for Google Drive file records: each file's id, name and browser view link, and
 * a list of such files.
 */
using System.Collections.Generic;

namespace SelsaRix.UploaderStorage.GoogleDrive
{
    public class GoogleDriveFile
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string WebViewLink { get; set; }
    }

    public class GoogleDriveFileList
    {
        public List<GoogleDriveFile> Files { get; set; }
    }
}
