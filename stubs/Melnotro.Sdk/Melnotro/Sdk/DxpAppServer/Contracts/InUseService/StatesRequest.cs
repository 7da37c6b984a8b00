// Stand-in for the host SDK's in-use service contract Melnotro.Sdk.DxpAppServer.Contracts.InUseService.StatesRequest: asks the server for project states newer than the known versions.
using System;
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.InUseService
{
    public class StatesRequest
    {
        public List<ProjectStateRequest> Projects { get; set; }
    }
}
