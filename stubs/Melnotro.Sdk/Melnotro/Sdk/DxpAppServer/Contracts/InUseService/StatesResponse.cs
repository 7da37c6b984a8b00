// Stand-in for the host SDK's in-use service contract Melnotro.Sdk.DxpAppServer.Contracts.InUseService.StatesResponse: the project states the server sends back.
using System;
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.InUseService
{
    public class StatesResponse
    {
        public List<ProjectState> Projects { get; set; }
    }
}
