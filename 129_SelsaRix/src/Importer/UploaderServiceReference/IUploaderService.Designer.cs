namespace SelsaRix.Importer.UploaderServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EStorageType", Namespace="http://schemas.datacontract.org/2004/07/SelsaRix.UploaderStorage")]
    public enum EStorageType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Dropbox = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GoogleDrive = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Onshape = 5,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        OnshapeDemoC = 6,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        A360 = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OneDrive = 15, 
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BoxCom = 20,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SelsaRix = 30,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ForgeSelsaRix = 40,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        SelsaRixStorage = 45
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EUploadStatus", Namespace="http://schemas.datacontract.org/2004/07/SelsaRix.UploaderWcfServiceLibra" +
        "ry")]
    public enum EUploadStatus : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        New = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InProgress = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Uploaded = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Shared = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RefUpdated = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RefError = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UploadError = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FileError = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AuthorizationError = 8,
    }
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="UploaderServiceReference.IUploaderService")]
    public interface IUploaderService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUploaderService/SendData", ReplyAction="http://tempuri.org/IUploaderService/SendDataResponse")]
        void SendData(SelsaRix.Importer.UploaderServiceReference.UploadConfiguration configuration, System.Collections.Generic.Dictionary<string, SelsaRix.Importer.UploaderServiceReference.UploadFile[]> uploadFiles, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> catalogChunksSetup, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> linkMapping);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUploaderService/SendData", ReplyAction="http://tempuri.org/IUploaderService/SendDataResponse")]
        System.Threading.Tasks.Task SendDataAsync(SelsaRix.Importer.UploaderServiceReference.UploadConfiguration configuration, System.Collections.Generic.Dictionary<string, SelsaRix.Importer.UploaderServiceReference.UploadFile[]> uploadFiles, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> catalogChunksSetup, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> linkMapping);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUploaderService/UploadFiles", ReplyAction="http://tempuri.org/IUploaderService/UploadFilesResponse")]
        bool UploadFiles(SelsaRix.Importer.UploaderServiceReference.UploadFilesRequest data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUploaderService/UploadFiles", ReplyAction="http://tempuri.org/IUploaderService/UploadFilesResponse")]
        System.Threading.Tasks.Task<bool> UploadFilesAsync(SelsaRix.Importer.UploaderServiceReference.UploadFilesRequest data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUploaderService/GetUploads", ReplyAction="http://tempuri.org/IUploaderService/GetUploadsResponse")]
        SelsaRix.Importer.UploaderServiceReference.GetUploadsState GetUploads();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUploaderService/GetUploads", ReplyAction="http://tempuri.org/IUploaderService/GetUploadsResponse")]
        System.Threading.Tasks.Task<SelsaRix.Importer.UploaderServiceReference.GetUploadsState> GetUploadsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUploaderService/SetActiveState", ReplyAction="http://tempuri.org/IUploaderService/SetActiveStateResponse")]
        void SetActiveState(bool state);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUploaderService/SetActiveState", ReplyAction="http://tempuri.org/IUploaderService/SetActiveStateResponse")]
        System.Threading.Tasks.Task SetActiveStateAsync(bool state);
    }
}
