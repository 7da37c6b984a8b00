// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.WebProxyMode.
namespace Melnotro.Sdk.DxpAppServer
{
    public enum WebProxyMode
    {
        NoProxy,
        ProxyNoAuth,
        ProxyWithAuth
    }
}
