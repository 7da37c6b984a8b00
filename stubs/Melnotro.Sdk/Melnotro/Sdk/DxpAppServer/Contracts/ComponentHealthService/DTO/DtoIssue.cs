// Stand-in for the host SDK's library health DTO Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO.DtoIssue.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO
{
    [DataContract]
    public class DtoIssue
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Title { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public string Level { get; set; }
        [DataMember] public List<DtoIssueDetail> Details { get; set; }
    }
}
