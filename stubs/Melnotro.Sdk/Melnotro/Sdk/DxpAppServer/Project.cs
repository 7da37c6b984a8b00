// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Project: a project of the projects service.
using System;

namespace Melnotro.Sdk.DxpAppServer
{
    public class Project
    {
        public DateTime LastModifiedAt { get; set; }
    }
}
