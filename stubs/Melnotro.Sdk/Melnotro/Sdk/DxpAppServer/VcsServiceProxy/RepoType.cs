// Stand-in for the host SDK's VCS service proxy enum Melnotro.Sdk.DxpAppServer.VcsServiceProxy.RepoType.
namespace Melnotro.Sdk.DxpAppServer.VcsServiceProxy
{
    public enum RepoType
    {
        Git,
        EDSHared,
        CommonCloud
    }
}
