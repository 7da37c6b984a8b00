/*
 * Data contract for one upload as reported to service clients: the target storage, file name,
 * upload status and time added.
 */
using System;
using System.Runtime.Serialization;
using SelsaRix.UploaderStorage;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    [DataContract]
    public class UploadFileInfo
    {
        [DataMember] public EStorageType storage { get; set; }
        [DataMember] public string name { get; set; }
        [DataMember] public EUploadStatus status { get; set; }
        [DataMember] public DateTime dateAdded { get; set; }
    }
}
