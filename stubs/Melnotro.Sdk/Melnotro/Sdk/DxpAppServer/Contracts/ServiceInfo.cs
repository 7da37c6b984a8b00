// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Contracts.ServiceInfo: where a discovered service is.
namespace Melnotro.Sdk.DxpAppServer.Contracts
{
    public class ServiceInfo
    {
        public string ServiceUrl { get; set; }
    }
}
