// Stand-in for the host SDK's library health DTO Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO.DtoIssueDetail.
using System.Runtime.Serialization;

namespace Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO
{
    [DataContract]
    public class DtoIssueDetail
    {
        [DataMember] public string Type { get; set; }
    }
}
