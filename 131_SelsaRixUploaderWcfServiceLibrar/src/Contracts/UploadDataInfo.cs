using System.Runtime.Serialization;
using SelsaRix.GarmeTia.Constants;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// A BOM or catalog metadata file of an upload session; name is its path, dateAdded in ticks.
    /// </summary>
    [DataContract]
    public class UploadDataInfo
    {
        [DataMember] public string id { get; set; }
        [DataMember] public string name { get; set; }
        [DataMember] public DataType type { get; set; }
        [DataMember] public DataStatus state { get; set; }
        [DataMember] public long dateAdded { get; set; }
    }
}
