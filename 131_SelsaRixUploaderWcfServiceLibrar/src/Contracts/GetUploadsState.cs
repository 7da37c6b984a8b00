using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// What the service is doing: its metadata session, the log's problem counts and every queued
    /// file with its state.
    /// </summary>
    [DataContract]
    public class GetUploadsState
    {
        [DataMember] public string serviceVersion { get; set; }
        [DataMember] public bool activeStatus { get; set; }
        [DataMember] public string selsaRixUrl { get; set; }
        [DataMember] public string bomType { get; set; }
        [DataMember] public List<UploadDataInfo> data { get; set; }
        [DataMember] public int warnMessageCount { get; set; }
        [DataMember] public int errorMessageCount { get; set; }
        [DataMember] public int fatalMessageCount { get; set; }
        [DataMember] public List<UploadFileInfo> files { get; set; } = new List<UploadFileInfo>();
    }
}
