// Stand-in for the host BOM engine's Melnotro.BOM.Export.BomExporterAsyncImpl: an exporter that works asynchronously.
using System.Threading.Tasks;

namespace Melnotro.BOM.Export
{
    public abstract class BomExporterAsyncImpl : BomExporterImpl
    {
        public abstract override Task<string[]> ExportAsync();

        public override string[] Export() => ExportAsync().GetAwaiter().GetResult();
    }
}
