// Stand-in for the host BOM engine's Melnotro.BOM.Export.BomExportConfiguration: holds what is set.
using System.Text;
using Melnotro.ActiveBOM.Options;
using Melnotro.BOM.Schema;

namespace Melnotro.BOM.Export
{
    public class BomExportConfiguration : IBomExportConfiguration
    {
        public string OutputFile { get; set; }

        public Encoding Encoding { get; set; } = Encoding.UTF8;

        public string TemplateFilePath { get; set; }

        public ParameterList Parameters { get; } = new ParameterList();

        IParameterList IBomExportConfiguration.Parameters => Parameters;

        public BomPageOptions PageOptions { get; } = new BomPageOptions();

        IBomPageOptions IBomExportConfiguration.PageOptions => PageOptions;

        public bool FullMarkupForNotTemplatedOutput { get; set; }

        public bool ApplyPageOptionsForTemplatedOutput { get; set; }
    }
}
