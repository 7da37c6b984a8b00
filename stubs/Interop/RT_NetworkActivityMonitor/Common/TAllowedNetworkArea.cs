// Stand-in for the host's interop enum RT_NetworkActivityMonitor.Common.TAllowedNetworkArea.
namespace RT_NetworkActivityMonitor.Common
{
    public enum TAllowedNetworkArea
    {
        anaBrowser_Selection
    }
}
