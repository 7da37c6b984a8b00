/*
 * WCF service contract for the uploader. Clients push work either as bulk dictionaries keyed by
 * string or as one typed request, and they poll the state of uploads. SetActiveState sets a flag
 * on the service to true or false.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    /// The uploader's service contract, as the plug-in's client contract calls it.
    /// </summary>
    [ServiceContract]
    public interface IUploaderService
    {
        [OperationContract]
        void SendData(UploadConfiguration configuration, Dictionary<string, UploadFile[]> uploadFiles, Dictionary<string, List<string>> catalogChunksSetup, Dictionary<string, List<string>> linkMapping);

        [OperationContract]
        bool UploadFiles(UploadFilesRequest data);

        [OperationContract]
        GetUploadsState GetUploads();

        [OperationContract]
        void SetActiveState(bool state);
    }
}
