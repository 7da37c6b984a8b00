// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProxyInfo: the proxy a connection goes through.
using System;

namespace Melnotro.Sdk.DxpAppServer
{
    public class ProxyInfo
    {
        public WebProxyMode Mode { get; set; }
        public Uri Address { get; set; }
        public string User { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
    }
}
