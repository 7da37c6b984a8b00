// Stand-in for the host's interop interface RT_NetworkActivityMonitor.INetworkActivityMonitor.
namespace RT_NetworkActivityMonitor
{
    public interface INetworkActivityMonitor
    {
        bool AllowedInPreferences(Common.TAllowedNetworkArea argArea, bool argDefault);
    }
}
