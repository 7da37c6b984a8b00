// Stand-in for the host SDK's library health DTO Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO.DtoReportComponents: one page of a report's components.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO
{
    [DataContract]
    public class DtoReportComponents
    {
        [DataMember] public List<DtoComponent> Components { get; set; } = new List<DtoComponent>();
    }
}
