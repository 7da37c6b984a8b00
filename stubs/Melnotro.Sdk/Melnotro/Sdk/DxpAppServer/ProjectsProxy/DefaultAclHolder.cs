// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.DefaultAclHolder: the access entries new projects get.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class DefaultAclHolder
    {
        public DefaultAcl[] DefaultAcls { get; set; } = new DefaultAcl[0];
    }
}
