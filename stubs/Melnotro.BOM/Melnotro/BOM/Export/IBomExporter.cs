// Stand-in for the host BOM engine's Melnotro.BOM.Export.IBomExporter: a named export format.
using System.IO;

namespace Melnotro.BOM.Export
{
    public interface IBomExporter
    {
        string Name { get; }

        string Description { get; }

        string[] FileExtensions { get; }

        string GetOutputFileExtension(IBomExportConfiguration configuration);

        string[] Export(IBomManager manager, IBomExportConfiguration configuration, IProgressCallback progress);

        void Export(IBomManager manager, Stream stream, IBomExportConfiguration configuration);
    }
}
