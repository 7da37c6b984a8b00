using System.Collections.Generic;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// The metadata files of the running session, kept in dataStatus.json.
    /// </summary>
    public class UploadDataStatus
    {
        public string selsaRixUrl { get; set; }
        public string bomType { get; set; }
        public List<UploadDataInfo> data { get; set; }
    }
}
