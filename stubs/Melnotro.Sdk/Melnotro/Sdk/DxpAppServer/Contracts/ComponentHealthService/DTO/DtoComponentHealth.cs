// Stand-in for the host SDK's library health DTO Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO.DtoComponentHealth: a component's issues by area.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melnotro.Sdk.DxpAppServer.Contracts.ComponentHealthService.DTO
{
    [DataContract]
    public class DtoComponentHealth
    {
        [DataMember] public List<DtoArea> Areas { get; set; } = new List<DtoArea>();
    }
}
