/*
 * Adapter that exposes an export configuration's output file as get and set methods; each call
 * reads or writes the wrapped configuration directly, so both sides see changes.
 */
using Melnotro.BOM.Proxy;

namespace Melnotro.BOM.Export.Proxy
{
    internal sealed class ProxyBomExportConfiguration : IProxyBomExportConfiguration
    {
        private readonly IBomExportConfiguration configuration;

        public ProxyBomExportConfiguration(IBomExportConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public string GetOutputFile()
        {
            return configuration.OutputFile;
        }

        public void SetOutputFile(string value)
        {
            configuration.OutputFile = value;
        }
    }
}
