// Stand-in for the host's interop interface RT_WebAppHost.IWebSessionManager.
namespace RT_WebAppHost
{
    public interface IWebSessionManager
    {
    }
}
