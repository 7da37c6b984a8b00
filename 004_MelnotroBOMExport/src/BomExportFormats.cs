/*
 * Adds six export formats to the shared BomExporters registry. Each has an internal name, a
 * display name, the file extensions it writes, a flag and a factory that builds a fresh
 * implementation. Nothing is registered until Register runs. The Excel format uses its own
 * ExcelExporter type instead of the generic BomExporter.
 */
using Melnotro.BOM.Export.Excel.Backend;
using Melnotro.BOM.Export.Exporters;
using Melnotro.BOM.Export.JsonCompare;
using Melnotro.BOM.Export.SimpleBOM;
using Melnotro.BOM.Export.SystemBOM;

namespace Melnotro.BOM.Export
{
    /// <summary>
    /// Registers this plug-in's export formats with the BOM engine, under the names managers export by.
    /// </summary>
    public static class BomExportFormats
    {
        public static void Register()
        {
            // CSV and SimpleCSV both write .csv files, so only the internal names tell them apart.
            BomExporters.Register(new BomExporter<BomExporterImpl>("CSV", "CSV (Comma Delimited)", new[] { ".csv" }, false, () => new CsvExporterImpl()));
            BomExporters.Register(new ExcelExporter("Excel", "MS-Excel", () => new SpreadsheetExcelExporterImpl()));
            BomExporters.Register(new BomExporter<BomExporterImpl>("SimpleBOM", "Simple BOM (Text)", new[] { ".bom" }, false, () => new SimpleBomExporterImpl()));
            BomExporters.Register(new BomExporter<BomExporterImpl>("SimpleCSV", "Simple BOM (CSV)", new[] { ".csv" }, false, () => new SimpleCsvExporterImpl()));
            // The boolean is true only for the System BOM and JSON comparison formats.
            BomExporters.Register(new BomExporter<BomExporterImpl>("SystemBom", "System BOM", new[] { ".xml" }, true, () => new SystemBomExporterImpl()));
            BomExporters.Register(new BomExporter<BomExporterImpl>("JsonCompare", "BOM comparison (JSON)", new[] { ".json" }, true, () => new JsonExporterImpl()));
        }
    }
}
