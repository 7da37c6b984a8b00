// Stand-in for the Excel BOM exporter of the missing spreadsheet back-end: hands each export a new SpreadsheetExcel.
using Melnotro.BOM.Export.Excel.Contracts.Spreadsheets;

namespace Melnotro.BOM.Export.Excel.Backend
{
    public sealed class SpreadsheetExcelExporterImpl : ExcelExporterImplBase
    {
        public override bool SupportsTemplate => true;

        protected override IExcel GetExcel() => new SpreadsheetExcel();
    }
}
