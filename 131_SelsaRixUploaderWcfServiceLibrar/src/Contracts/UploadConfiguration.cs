using System.Runtime.Serialization;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// The SelsaRix account and storage settings a request is uploaded with; storageSettings is
    /// the storage's token JSON and cloudType an EStorageType name.
    /// </summary>
    [DataContract]
    public class UploadConfiguration
    {
        [DataMember] public string selsaRixUrl { get; set; }
        [DataMember] public string selsaRixLogin { get; set; }
        [DataMember] public string selsaRixPassword { get; set; }
        [DataMember] public string storageSettings { get; set; }
        [DataMember] public string bomType { get; set; }
        [DataMember] public string cloudType { get; set; }
    }
}
