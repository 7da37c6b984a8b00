// Stand-in for the host SDK's library health DTO Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO.DtoComponent.
using System.Runtime.Serialization;

namespace Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO
{
    [DataContract]
    public class DtoComponent
    {
        [DataMember] public string RevisionGuid { get; set; }
    }
}
