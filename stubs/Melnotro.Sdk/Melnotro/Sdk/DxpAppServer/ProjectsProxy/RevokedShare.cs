// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.RevokedShare: a share to take back.
namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class RevokedShare
    {
        public int TrusteeType { get; set; }
    }
}
