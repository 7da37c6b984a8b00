// Stand-in for the host BOM engine's COM interface Melnotro.BOM.Proxy.IProxyBomExportConfiguration.
using System.Runtime.InteropServices;

namespace Melnotro.BOM.Proxy
{
    [ComVisible(true)]
    public interface IProxyBomExportConfiguration
    {
        string GetOutputFile();

        void SetOutputFile(string value);
    }
}
