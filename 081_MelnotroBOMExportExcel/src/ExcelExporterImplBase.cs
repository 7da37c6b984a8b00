/*
 * Turns a BOM into an Excel workbook through an IExcel instance supplied by a subclass. The static
 * Export chooses between two paths. With a template path, it opens the template and fills its
 * markers from a BomExportDataSet. Otherwise it builds a new workbook holding a plain table of the
 * visible columns. The instance Export runs that path, saves to the configured output file and
 * disposes the spreadsheet, while the async variant wraps the same synchronous result. Both paths
 * take the file format from the output file's extension.
 */
using Melnotro.ActiveBOM.Options;
using Melnotro.BOM.Export.Excel.Contracts.Spreadsheets;
using Melnotro.BOM.Export.Excel.Data;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Melnotro.BOM.Export.Excel
{
    public abstract class ExcelExporterImplBase : BomExporterAsyncImpl
    {
        /// <summary>
        /// Export disposes the returned object once it has saved, so each call should hand back an
        /// instance ready for a new workbook.
        /// </summary>
        protected abstract IExcel GetExcel();

        public static void Export(
            IExcel excel,
            IBomExportConfiguration configuration,
            IBomManager dataSource,
            IProgressCallback progress)

        {
            // A null or empty TemplateFilePath selects the plain-table path.
            if (!string.IsNullOrEmpty(configuration.TemplateFilePath))
            {
                ExportTemplated(
                    excel,
                    dataSource,
                    configuration,
                    progress
                    );
            }
            else
            {
                ExportPlainTable(
                    excel,
                    dataSource,
                    configuration
                    );
            }
        }

        public override Task<string[]> ExportAsync()
        {
            // Does all the work synchronously on the calling thread and returns an already
            // completed task.
            return Task.FromResult(Export());
        }

        public override string[] Export()
        {
            using (var excel = GetExcel())
            {
                Export(excel, Configuration, Manager, Progress);
                using (Progress.BeginEnd("Saving workbook...", 0))
                {
                    excel.SaveWorkbook(Configuration.OutputFile);
                }
                // The saved file name is read from the spreadsheet before the using block disposes
                // it.
                return new[] { excel.WorkbookFile };
            }
        }

        private static void ExportPlainTable(
            IExcel excel,
            IBomManager dataSource,
            IBomExportConfiguration configuration
            )
        {
            var fileFormat = GetTargetFileType(configuration);

            excel.CreateWorkbook(fileFormat);

            // Makes sure sheet 0 exists before it is activated, in case the new workbook starts
            // without worksheets.
            if (excel.WorksheetCount < 1)
            {
                excel.AddWorksheet();
            }
            excel.ActivateWorksheet(0);

            var plainTableWriter = new PlainTableExporter(excel, dataSource);
            plainTableWriter.WriteTable(new CellPosition(0, 0));

            // The sheet takes the output file's base name, so "Board.xlsx" becomes "Board". A null
            // path gives null, which leaves the existing name.
            var fileName = Path.GetFileNameWithoutExtension(configuration.OutputFile);
            if (fileName != null)
            {
                excel.WorksheetName = fileName;
            }

            excel.SetColumnsTitleForNoTemplatedWorkbook();

            // On this path, page settings are applied only together with full markup.
            if (configuration.FullMarkupForNotTemplatedOutput)
            {
                excel.SetMarkupForNoTemplatedWorkbook();
                excel.ApplyPageSettings(configuration.PageOptions);
            }
        }

        private static void ExportTemplated(
            IExcel excel,
            IBomManager dataSource,
            IBomExportConfiguration configuration,
            IProgressCallback progress)
        {
            var targetFormat = GetTargetFileType(configuration);

            // Any failure while opening the template is rethrown as a BomExportException. The
            // message carries the path and a hint chosen by whether the file exists, and the
            // original exception is kept as the inner one.
            try
            {
                excel.CreateWorkbookTemplated(configuration.TemplateFilePath, targetFormat);
            }
            catch (Exception ex)
            {
                var fileExists = File.Exists(configuration.TemplateFilePath);
                var usefulSuffix = fileExists
                    ? "\n\n(The template file may be corrupted or in unsupported format)"
                    : "\n\n(File does not exist)";
                throw new BomExportException("Failed to open Excel Template\n\n" + configuration.TemplateFilePath + usefulSuffix, ex);
            }

            // configuration.Parameters supplies the values for the template's report-wide Field
            // markers.
            var bomDataSet = new BomExportDataSet(dataSource, configuration.Parameters);
            var workbookExporter = new TemplatedWorkbookExporter(excel, bomDataSet, progress);
            workbookExporter.FillInWorkbook();

            if (configuration.ApplyPageOptionsForTemplatedOutput)
            {
                excel.ApplyPageSettings(configuration.PageOptions);
            }
        }

        private static ExcelFileFormat GetTargetFileType(IBomExportConfiguration configuration)
        {
            // ToLower makes the match case-insensitive, so ".XLSM" gives Xlsm. A missing or
            // unknown extension falls back to Xlsx.
            switch (Path.GetExtension(configuration.OutputFile)?.ToLower())
            {
                case ".xls":
                    return ExcelFileFormat.Xls;
                case ".xlsx":
                    return ExcelFileFormat.Xlsx;
                case ".xlsm":
                    return ExcelFileFormat.Xlsm;
                default:
                    return ExcelFileFormat.Xlsx;
            }
        }
    }
}
