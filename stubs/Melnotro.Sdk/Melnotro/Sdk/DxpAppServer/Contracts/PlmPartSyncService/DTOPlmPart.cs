// Stand-in for the host SDK's part synchronization DTO Melnotro.Sdk.DxpAppServer.Contracts.PlmPartSyncService.DTOPlmPart: a part and its parameters.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melnotro.Sdk.DxpAppServer.Contracts.PlmPartSyncService
{
    [DataContract]
    public class DTOPlmPart
    {
        [DataMember] public string ManufacturerName { get; set; }
        [DataMember] public string MPN { get; set; }
        [DataMember] public Dictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>();
    }
}
