// Stand-in for the host SDK's part synchronization DTO Melnotro.Sdk.DxpAppServer.Contracts.PlmPartSyncService.DTOPlmPartResult: what became of one part.
using System.Runtime.Serialization;

namespace Melnotro.Sdk.DxpAppServer.Contracts.PlmPartSyncService
{
    [DataContract]
    public class DTOPlmPartResult
    {
        [DataMember] public string ManufacturerName { get; set; }
        [DataMember] public string MPN { get; set; }
        [DataMember] public bool Success { get; set; }
        [DataMember] public string Message { get; set; }
    }
}
