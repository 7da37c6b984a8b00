using System.Runtime.Serialization;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// A file to upload; delete removes it from disk once it is processed.
    /// </summary>
    [DataContract]
    public class UploadFile
    {
        [DataMember] public string sourceId { get; set; }
        [DataMember] public string parentId { get; set; }
        [DataMember] public string filePath { get; set; }
        [DataMember] public string fileType { get; set; }
        [DataMember] public bool delete { get; set; }
    }
}
