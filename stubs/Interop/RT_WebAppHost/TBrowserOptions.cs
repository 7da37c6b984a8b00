// Stand-in for the host's interop enum RT_WebAppHost.TBrowserOptions.
namespace RT_WebAppHost
{
    public enum TBrowserOptions
    {
        WebKit
    }
}
