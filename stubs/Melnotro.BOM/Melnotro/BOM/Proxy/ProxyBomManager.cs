// Stand-in for the host BOM engine's Melnotro.BOM.Proxy.ProxyBomManager: the COM face of a manager.
namespace Melnotro.BOM.Proxy
{
    public class ProxyBomManager : IProxyBomManager
    {
        public ProxyBomManager(IBomManager manager)
        {
            Manager = manager;
        }

        public IBomManager Manager { get; }
    }
}
