// Stand-in for the host SDK's VCS service proxy DTO Melnotro.Sdk.DxpAppServer.VcsServiceProxy.VcsRepositoryInfo.
namespace Melnotro.Sdk.DxpAppServer.VcsServiceProxy
{
    public class VcsRepositoryInfo
    {
        public string GUID { get; set; }
        public string HRID { get; set; }
        public string Url { get; set; }
        public int IsExternal { get; set; }
        public RepoType RepoType { get; set; }
    }
}
