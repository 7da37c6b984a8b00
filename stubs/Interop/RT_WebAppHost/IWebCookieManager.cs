// Stand-in for the host's interop interface RT_WebAppHost.IWebCookieManager.
namespace RT_WebAppHost
{
    public interface IWebCookieManager
    {
    }
}
