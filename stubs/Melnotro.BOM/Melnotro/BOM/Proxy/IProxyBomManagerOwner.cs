// Stand-in for the host BOM engine's Melnotro.BOM.Proxy.IProxyBomManagerOwner: a server document that owns a proxy manager.
namespace Melnotro.BOM.Proxy
{
    public interface IProxyBomManagerOwner
    {
        IProxyBomManager GetBomManager();

        IProxyBomManager GetBomManagerForCompare(IBomManager sourceManager);
    }
}
