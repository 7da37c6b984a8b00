// Stand-in for the host SDK's in-use service contract Melnotro.Sdk.DxpAppServer.Contracts.InUseService.ProjectStateRequest: a project and the last version the client knows.
using System;
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.InUseService
{
    public class ProjectStateRequest
    {
        public string Guid { get; set; }
        public long? LatestKnownVersion { get; set; }
        public List<DocumentStateRequest> Documents { get; set; }
    }
}
