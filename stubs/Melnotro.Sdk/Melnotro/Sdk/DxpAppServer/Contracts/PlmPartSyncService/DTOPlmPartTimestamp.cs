// Stand-in for the host SDK's part synchronization DTO Melnotro.Sdk.DxpAppServer.Contracts.PlmPartSyncService.DTOPlmPartTimestamp: a part the server holds.
using System;
using System.Runtime.Serialization;

namespace Melnotro.Sdk.DxpAppServer.Contracts.PlmPartSyncService
{
    [DataContract]
    public class DTOPlmPartTimestamp
    {
        [DataMember] public string ManufacturerName { get; set; }
        [DataMember] public string MPN { get; set; }
        [DataMember] public DateTime SyncTimestamp { get; set; }
    }
}
