// Stand-in for the host SDK's in-use service contract Melnotro.Sdk.DxpAppServer.Contracts.InUseService.ProjectWsMessage: the server's push message that a project's state changed.
using System;
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.InUseService
{
    public class ProjectWsMessage
    {
        public string ProjectGuid { get; set; }
        public long? Version { get; set; }
    }
}
