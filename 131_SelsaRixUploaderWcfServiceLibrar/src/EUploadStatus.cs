using System.Runtime.Serialization;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// A file's upload state. The order counts: the queue compares states, so a file below
    /// Uploaded has not reached the storage yet. The first nine match the plug-in's contract.
    /// </summary>
    [DataContract]
    public enum EUploadStatus
    {
        [EnumMember] New = 0,
        [EnumMember] InProgress = 1,
        [EnumMember] Uploaded = 2,
        [EnumMember] Shared = 3,
        [EnumMember] RefUpdated = 4,
        [EnumMember] RefError = 5,
        [EnumMember] UploadError = 6,
        [EnumMember] FileError = 7,
        [EnumMember] AuthorizationError = 8,
        [EnumMember] Completed = 9,
        [EnumMember] InsufficientStorage = 10
    }
}
