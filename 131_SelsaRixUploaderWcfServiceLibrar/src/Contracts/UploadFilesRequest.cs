/*
 * Data contract for one upload request sent over WCF. It carries the request and document
 * identifiers, the document type and project name, and the single storage type every listed file
 * goes to. It also holds the upload settings and the files themselves.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using SelsaRix.UploaderStorage;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// Files of one BOM or catalog to send to one storage.
    /// </summary>
    [DataContract]
    public class UploadFilesRequest
    {
        [DataMember] public string requestId { get; set; }
        [DataMember] public string bomDocumentId { get; set; }
        [DataMember] public string bomDocumentType { get; set; }
        [DataMember] public string projectName { get; set; }
        [DataMember] public EStorageType storageType { get; set; }
        [DataMember] public UploadConfiguration configuration { get; set; }
        [DataMember] public List<UploadFile> files { get; set; }
    }
}
