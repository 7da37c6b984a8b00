// Stand-in for the host BOM engine's Melnotro.BOM.Export.BomExporters: the export formats by name, as export plug-ins register them.
using System;
using System.Collections.Generic;

namespace Melnotro.BOM.Export
{
    public static class BomExporters
    {
        private static readonly Dictionary<string, IBomExporter> Exporters = new Dictionary<string, IBomExporter>(StringComparer.OrdinalIgnoreCase);

        public static IEnumerable<IBomExporter> All => Exporters.Values;

        public static void Register(IBomExporter exporter) => Exporters[exporter.Name] = exporter;

        public static IBomExporter Get(string name) =>
            Exporters.TryGetValue(name, out var exporter) ? exporter : throw new BomExportException("No BOM exporter " + name, null);
    }
}
