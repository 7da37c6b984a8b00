// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectShareData: a project's access entries, in its own tenant and outside.
using System.Collections.Generic;
using Melnotro.Sdk.DxpAppServer.Projects;

namespace Melnotro.Sdk.DxpAppServer
{
    public class ProjectShareData
    {
        public List<ACLObject> Acl { get; set; } = new List<ACLObject>();
        public List<ACLObject> ExternalAcl { get; set; } = new List<ACLObject>();
    }
}
