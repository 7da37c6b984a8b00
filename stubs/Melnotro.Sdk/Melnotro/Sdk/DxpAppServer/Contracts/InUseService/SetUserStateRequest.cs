// Stand-in for the host SDK's in-use service contract Melnotro.Sdk.DxpAppServer.Contracts.InUseService.SetUserStateRequest: the user's usage of projects sent to the server.
using System;
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.InUseService
{
    public class SetUserStateRequest
    {
        public List<ProjectUsage> Projects { get; set; }
    }
}
