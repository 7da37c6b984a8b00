// Stand-in for the host's interop enum RT_WebAppHost.TBrowserOptionsValues.
namespace RT_WebAppHost
{
    public enum TBrowserOptionsValues
    {
    }
}
