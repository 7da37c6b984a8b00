// Stand-in for the host BOM engine's Melnotro.BOM.Export.BomExporterImpl: one run of an exporter over a manager.
using System.IO;
using System.Threading.Tasks;

namespace Melnotro.BOM.Export
{
    public abstract class BomExporterImpl
    {
        public IBomManager Manager { get; internal set; }

        public IBomExportConfiguration Configuration { get; internal set; }

        public IProgressCallback Progress { get; internal set; }

        public abstract bool SupportsTemplate { get; }

        public abstract string[] Export();

        /// <summary>Writes into a stream; only exporters that write one document support it.</summary>
        public virtual void Export(Stream stream) => throw new BomExportException("This exporter writes files only", null);

        public virtual Task<string[]> ExportAsync() => Task.FromResult(Export());
    }
}
