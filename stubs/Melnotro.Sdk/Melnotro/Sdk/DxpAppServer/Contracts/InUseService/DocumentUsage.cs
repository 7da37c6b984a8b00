// Stand-in for the host SDK's in-use service contract Melnotro.Sdk.DxpAppServer.Contracts.InUseService.DocumentUsage: one user's action on a document.
using System;
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.InUseService
{
    public class DocumentUsage
    {
        public string UserGuid { get; set; }
        public UserAction Action { get; set; }
        public DateTime? LastUpdatedAt { get; set; }
    }
}
