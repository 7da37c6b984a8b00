/*
 * Excel exporter that accepts .xls, .xlsx and .xlsm outputs and picks the output extension from
 * the configured template path.
 */
namespace Melnotro.BOM.Export.Exporters
{
    using System;
    using System.IO;
    using Excel;

    internal sealed class ExcelExporter : BomExporter<ExcelExporterImplBase>
    {
        public ExcelExporter(string name, string description, Func<ExcelExporterImplBase> implementationFactory) : 
            base(name, description, new[] { ".xls", ".xlsx", ".xlsm" } , false, implementationFactory)
        {
        }

        public override string GetOutputFileExtension(IBomExportConfiguration configuration)
        {
            return GetExcelFileExtension(configuration.TemplateFilePath);
        }

        /// <summary>
        /// Template extensions map to workbook extensions case-insensitively: .xltx to .xlsx, .xltm
        /// to .xlsm and .xlt to .xls. A null path, no extension or anything else gives .xlsx.
        /// </summary>
        private static string GetExcelFileExtension(string templateFileName)
        {
            switch (Path.GetExtension(templateFileName)?.ToLower())
            {
                case ".xlsx":
                case ".xltx":
                    return ".xlsx";

                case ".xlsm":
                case ".xltm":
                    return ".xlsm";

                case ".xlt":
                case ".xls":
                    return ".xls";

                default:
                    return ".xlsx";
            }
        }
    }
}
