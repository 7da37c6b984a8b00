using System.Collections.Generic;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// The files of one BOM or catalog, kept in the backup folder until they are sent.
    /// </summary>
    public class UploaderBackup
    {
        public List<UploadFile> files { get; set; }
    }
}
