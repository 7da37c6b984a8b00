// Stand-in for the host SDK's library health DTO Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO.DtoReportInfo.
using System.Runtime.Serialization;

namespace Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO
{
    [DataContract]
    public class DtoReportInfo
    {
        [DataMember] public int IssuesCount { get; set; }
    }
}
