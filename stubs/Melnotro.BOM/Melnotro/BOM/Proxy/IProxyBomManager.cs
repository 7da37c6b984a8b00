// Stand-in for the host BOM engine's COM interface Melnotro.BOM.Proxy.IProxyBomManager.
using System.Runtime.InteropServices;

namespace Melnotro.BOM.Proxy
{
    [ComVisible(true)]
    public interface IProxyBomManager
    {
    }
}
