// Stand-in for the host BOM engine's Melnotro.BOM.Export.IBomExportConfiguration: the settings of one export.
using System.Text;
using Melnotro.ActiveBOM.Options;
using Melnotro.BOM.Schema;

namespace Melnotro.BOM.Export
{
    public interface IBomExportConfiguration
    {
        string OutputFile { get; set; }

        Encoding Encoding { get; }

        string TemplateFilePath { get; }

        IParameterList Parameters { get; }

        IBomPageOptions PageOptions { get; }

        bool FullMarkupForNotTemplatedOutput { get; }

        bool ApplyPageOptionsForTemplatedOutput { get; }
    }
}
