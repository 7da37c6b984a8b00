// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ClientUtils: the system proxy for an address.
using System;
using System.Net;

namespace Melnotro.Sdk.DxpAppServer
{
    public static class ClientUtils
    {
        public static ProxyInfo GetProxyInfo(Uri serviceUrl)
        {
            IWebProxy proxy = WebRequest.GetSystemWebProxy();
            if (serviceUrl.IsLoopback || proxy == null || proxy.IsBypassed(serviceUrl))
                return new ProxyInfo { Mode = WebProxyMode.NoProxy };
            return new ProxyInfo { Mode = WebProxyMode.ProxyNoAuth, Address = proxy.GetProxy(serviceUrl) };
        }

        public static IWebProxy GetClienWebProxy(string url)
        {
            return WebRequest.GetSystemWebProxy();
        }
    }
}
