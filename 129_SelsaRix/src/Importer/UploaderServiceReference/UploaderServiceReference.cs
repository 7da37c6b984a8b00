/*
 * Declares the uploader service's data contracts and a WCF client for it. The contract classes
 * travel under the names and namespace in their DataContract attributes, and each member is named
 * by its property. The client forwards every call to its channel unchanged. Its only logic runs in
 * the constructor: on Mono, a named-pipe binding and a net.pipe address are each replaced by an
 * HTTP equivalent before ClientBase fixes its endpoint.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace SelsaRix.Importer.UploaderServiceReference
{
    /// <summary>
    /// The data contracts of the uploader service as its clients see them, under the service's
    /// contract names.
    /// </summary>
    [DataContract(Name = "UploadConfiguration", Namespace = "http://schemas.datacontract.org/2004/07/SelsaRix.UploaderWcfServiceLibrary")]
    public class UploadConfiguration
    {
        /// <summary>
        /// Property names are the wire names, so renaming one changes what the service receives
        /// unless the DataMember is given a Name.
        /// </summary>
        [DataMember] public string selsaRixUrl { get; set; }
        [DataMember] public string selsaRixLogin { get; set; }
        [DataMember] public string selsaRixPassword { get; set; }
        [DataMember] public string storageSettings { get; set; }
        [DataMember] public string bomType { get; set; }
        [DataMember] public string cloudType { get; set; }
    }

    [DataContract(Name = "UploadFile", Namespace = "http://schemas.datacontract.org/2004/07/SelsaRix.UploaderWcfServiceLibrary")]
    public class UploadFile
    {
        [DataMember] public string sourceId { get; set; }
        [DataMember] public string parentId { get; set; }
        [DataMember] public string filePath { get; set; }
        [DataMember] public string fileType { get; set; }
        [DataMember] public bool delete { get; set; }
    }

    [DataContract(Name = "UploadFilesRequest", Namespace = "http://schemas.datacontract.org/2004/07/SelsaRix.UploaderWcfServiceLibrary")]
    public class UploadFilesRequest
    {
        [DataMember] public string requestId { get; set; }
        [DataMember] public string bomDocumentId { get; set; }
        [DataMember] public string bomDocumentType { get; set; }
        [DataMember] public string projectName { get; set; }
        [DataMember] public EStorageType storageType { get; set; }
        [DataMember] public UploadConfiguration configuration { get; set; }
        [DataMember] public UploadFile[] files { get; set; }
    }

    [DataContract(Name = "UploadFileInfo", Namespace = "http://schemas.datacontract.org/2004/07/SelsaRix.UploaderWcfServiceLibrary")]
    public class UploadFileInfo
    {
        [DataMember] public EStorageType storage { get; set; }
        [DataMember] public string name { get; set; }
        [DataMember] public EUploadStatus status { get; set; }
        [DataMember] public System.DateTime dateAdded { get; set; }
    }

    [DataContract(Name = "GetUploadsState", Namespace = "http://schemas.datacontract.org/2004/07/SelsaRix.UploaderWcfServiceLibrary")]
    public class GetUploadsState
    {
        [DataMember] public string serviceVersion { get; set; }
        [DataMember] public bool activeStatus { get; set; }
        [DataMember] public string selsaRixUrl { get; set; }
        [DataMember] public string bomType { get; set; }
        [DataMember] public int warnMessageCount { get; set; }
        [DataMember] public int errorMessageCount { get; set; }
        [DataMember] public int fatalMessageCount { get; set; }
        [DataMember] public List<UploadFileInfo> files { get; set; }
    }

    /// <summary>
    /// The client of the uploader service on the binding and address it is given. Mono has no named
    /// pipes: there the service's process listens over HTTP on 127.0.0.1:8733 at the same path, and
    /// the client goes there.
    /// </summary>
    public class UploaderServiceClient : ClientBase<IUploaderService>, IUploaderService
    {
        /// <summary>
        /// Evaluated once per process. Finding the Mono.Runtime type means the code is running on
        /// Mono, where named pipes are treated as unavailable.
        /// </summary>
        private static readonly bool NoNamedPipes = System.Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// Both conversions run inside the base-constructor arguments because ClientBase takes its
        /// binding and address at construction. Each conversion is done on its own, and inputs that
        /// are not pipe-based pass through unchanged.
        /// </summary>
        public UploaderServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(OnThisRuntime(binding), OnThisRuntime(remoteAddress))
        {
        }

        private static Binding OnThisRuntime(Binding binding)
        {
            // The replacement binding raises the buffer and received-message limits to
            // int.MaxValue, so large messages are not cut off at the binding's default limits.
            return NoNamedPipes && binding is NetNamedPipeBinding
                ? new BasicHttpBinding { MaxBufferSize = int.MaxValue, MaxReceivedMessageSize = int.MaxValue }
                : binding;
        }

        private static EndpointAddress OnThisRuntime(EndpointAddress address)
        {
            // Only the path survives: a pipe address with path /Uploader becomes the local HTTP
            // endpoint with path /Uploader, and the pipe's host part is dropped.
            return NoNamedPipes && address.Uri.Scheme == "net.pipe"
                ? new EndpointAddress("http://127.0.0.1:8733" + address.Uri.AbsolutePath)
                : address;
        }

        /// <summary>
        /// Every operation, sync or async, forwards straight to the channel, so any fault surfaces
        /// from the channel call itself.
        /// </summary>
        public void SendData(UploadConfiguration configuration, Dictionary<string, UploadFile[]> uploadFiles, Dictionary<string, List<string>> catalogChunksSetup, Dictionary<string, List<string>> linkMapping)
            => Channel.SendData(configuration, uploadFiles, catalogChunksSetup, linkMapping);

        public Task SendDataAsync(UploadConfiguration configuration, Dictionary<string, UploadFile[]> uploadFiles, Dictionary<string, List<string>> catalogChunksSetup, Dictionary<string, List<string>> linkMapping)
            => Channel.SendDataAsync(configuration, uploadFiles, catalogChunksSetup, linkMapping);

        public bool UploadFiles(UploadFilesRequest data) => Channel.UploadFiles(data);

        public Task<bool> UploadFilesAsync(UploadFilesRequest data) => Channel.UploadFilesAsync(data);

        public GetUploadsState GetUploads() => Channel.GetUploads();

        public Task<GetUploadsState> GetUploadsAsync() => Channel.GetUploadsAsync();

        public void SetActiveState(bool state) => Channel.SetActiveState(state);

        public Task SetActiveStateAsync(bool state) => Channel.SetActiveStateAsync(state);
    }
}
