// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.ProjectShareData: whom a project is shared with.
using System.Collections.Generic;
using Melnotro.Sdk.DxpAppServer.Projects;

namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class ProjectShareData
    {
        public List<ACLObject> ExternalAcl { get; set; } = new List<ACLObject>();
    }
}
