// Stand-in for the spreadsheet back-end of the Excel BOM export: IExcel over an NPOI workbook (.xls, .xlsx, .xlsm).
// Page rendering (page count, metafile, PDF) has no served package behind it and is not supported.
using System;
using System.IO;
using Melnotro.ActiveBOM.Options;
using Melnotro.BOM.Export.Excel.Contracts.Spreadsheets;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace Melnotro.BOM.Export.Excel.Backend
{
    public sealed class SpreadsheetExcel : IExcel
    {
        private IWorkbook workbook;
        private ISheet sheet;

        public string WorkbookFile { get; private set; }

        public int WorksheetCount => workbook.NumberOfSheets;

        public string WorksheetName
        {
            get => sheet.SheetName;
            set => workbook.SetSheetName(workbook.GetSheetIndex(sheet), value);
        }

        public IntRange UsedRows => sheet.PhysicalNumberOfRows == 0 ? IntRange.Empty : new IntRange(sheet.FirstRowNum, sheet.LastRowNum);

        public void CreateWorkbook(ExcelFileFormat fileFormat)
        {
            workbook = fileFormat == ExcelFileFormat.Xls ? (IWorkbook)new HSSFWorkbook()
                : new XSSFWorkbook(fileFormat == ExcelFileFormat.Xlsm ? XSSFWorkbookType.XLSM : XSSFWorkbookType.XLSX);
        }

        public void CreateWorkbookTemplated(string templateFileName, ExcelFileFormat fileFormat)
        {
            OpenWorkbook(templateFileName);
            WorkbookFile = null;
            if (workbook is XSSFWorkbook xssf && fileFormat != ExcelFileFormat.Xls)
                xssf.WorkbookType = fileFormat == ExcelFileFormat.Xlsm ? XSSFWorkbookType.XLSM : XSSFWorkbookType.XLSX;
        }

        public void OpenWorkbook(string fileName)
        {
            using (var stream = new MemoryStream(File.ReadAllBytes(fileName)))
                workbook = WorkbookFactory.Create(stream);
            WorkbookFile = fileName;
            if (workbook.NumberOfSheets > 0)
                ActivateWorksheet(0);
        }

        public void SaveWorkbook(string fileName)
        {
            using (var stream = FileUtils.CreateWithDirectories(fileName))
                workbook.Write(stream, true);
            WorkbookFile = fileName;
        }

        public int AddWorksheet()
        {
            workbook.CreateSheet();
            return workbook.NumberOfSheets - 1;
        }

        public void ActivateWorksheet(int index)
        {
            sheet = workbook.GetSheetAt(index);
            workbook.SetActiveSheet(index);
        }

        public void InsertRows(int rowPosition, int rowNumber)
        {
            if (rowPosition <= sheet.LastRowNum)
                sheet.ShiftRows(rowPosition, sheet.LastRowNum, rowNumber);
        }

        public void CopyRows(int sourceTop, int sourceBottom, int targetTop, IntRange? suggestedUsedColumnRange)
        {
            for (var i = 0; i <= sourceBottom - sourceTop; i++)
            {
                var source = sheet.GetRow(sourceTop + i);
                if (source == null)
                    continue;
                var target = Row(targetTop + i);
                target.Height = source.Height;
                foreach (var col in suggestedUsedColumnRange ?? new IntRange(source.FirstCellNum, source.LastCellNum - 1))
                {
                    var from = source.GetCell(col);
                    if (from == null)
                        continue;
                    var to = target.GetCell(col) ?? target.CreateCell(col);
                    to.CellStyle = from.CellStyle;
                    switch (from.CellType)
                    {
                        case CellType.Formula: to.SetCellFormula(from.CellFormula); break;
                        case CellType.Numeric: to.SetCellValue(from.NumericCellValue); break;
                        case CellType.Boolean: to.SetCellValue(from.BooleanCellValue); break;
                        case CellType.String: to.SetCellValue(from.StringCellValue); break;
                        default: to.SetBlank(); break;
                    }
                }
            }
        }

        public bool TryGetCellText(int row, int col, out string validText)
        {
            var cell = sheet.GetRow(row)?.GetCell(col);
            validText = cell == null ? null : cell.CellType == CellType.Formula ? "=" + cell.CellFormula : new DataFormatter().FormatCellValue(cell);
            return !string.IsNullOrEmpty(validText);
        }

        public bool IsFormulaCell(int row, int col) => sheet.GetRow(row)?.GetCell(col)?.CellType == CellType.Formula;

        /// <summary>
        /// Numbers, booleans and dates keep their type; text starting with "=" is a formula; a leading
        /// apostrophe stores the rest as text, as Excel does.
        /// </summary>
        public void SetCellValue(int row, int col, object value)
        {
            var cell = Cell(row, col);
            switch (value)
            {
                case null: cell.SetBlank(); break;
                case bool flag: cell.SetCellValue(flag); break;
                case DateTime date: cell.SetCellValue(date); break;
                case string text when text.StartsWith("'"): cell.SetCellValue(text.Substring(1)); break;
                case string text when text.StartsWith("="): cell.SetCellFormula(text.Substring(1)); break;
                case string text: cell.SetCellValue(text); break;
                case IConvertible number: cell.SetCellValue(number.ToDouble(null)); break;
                default: cell.SetCellValue(value.ToString()); break;
            }
        }

        public void SetCellLink(int row, int col, string url, string text, string tip)
        {
            var cell = Cell(row, col);
            cell.SetCellValue(text);
            var link = workbook.GetCreationHelper().CreateHyperlink(HyperlinkType.Url);
            link.Address = url;
            link.Label = tip;
            cell.Hyperlink = link;
        }

        public void WriteRange(int top, int left, object[,] values)
        {
            for (var row = 0; row < values.GetLength(0); row++)
                for (var col = 0; col < values.GetLength(1); col++)
                    if (values[row, col] != null)
                        SetCellValue(top + row, left + col, values[row, col]);
        }

        public IntRange UsedColsIn(int row)
        {
            var cells = sheet.GetRow(row);
            return cells == null || cells.LastCellNum <= 0 ? IntRange.Empty : new IntRange(cells.FirstCellNum, cells.LastCellNum - 1);
        }

        public string GetCellAddress(int row, int col) => new CellReference(row, col).FormatAsString();

        public void DrawCage(CellRange rect) => Style(rect, style =>
        {
            style.BorderTop = style.BorderBottom = style.BorderLeft = style.BorderRight = BorderStyle.Thin;
        });

        public void FillCells(CellRange rect) => Style(rect, style =>
        {
            style.FillForegroundColor = IndexedColors.Grey25Percent.Index;
            style.FillPattern = FillPattern.SolidForeground;
        });

        /// <summary>Excel's default font is about 7 pixels a character at 96 pixels an inch; widths are in 1/256 of a character.</summary>
        public void SetColumnWidth(int col, double widthInches) => sheet.SetColumnWidth(col, (int)Math.Min(255 * 256, widthInches * 96 / 7 * 256));

        /// <summary>The first row is the title row: printed on every page and kept in view.</summary>
        public void SetColumnsTitleForNoTemplatedWorkbook()
        {
            sheet.RepeatingRows = new CellRangeAddress(0, 0, -1, -1);
            sheet.CreateFreezePane(0, 1);
        }

        /// <summary>Bold titles with a filter on them.</summary>
        public void SetMarkupForNoTemplatedWorkbook()
        {
            var titles = UsedColsIn(0);
            if (titles.Count <= 0)
                return;
            var font = workbook.CreateFont();
            font.IsBold = true;
            Style(new CellRange(titles.Min, 0, titles.Max, 0), style => style.SetFont(font));
            sheet.SetAutoFilter(new CellRangeAddress(0, 0, titles.Min, titles.Max));
        }

        public void ApplyPageSettings(IBomPageOptions settings)
        {
            sheet.PrintSetup.Landscape = settings.Landscape;
            var margin = ExportHelper.MilsToInches(settings.Margin);
            foreach (var side in new[] { MarginType.LeftMargin, MarginType.RightMargin, MarginType.TopMargin, MarginType.BottomMargin })
                sheet.SetMargin(side, margin);
        }

        public int GetPageCount(bool firstSheetOnly = false) => throw new NotSupportedException("Page rendering is not available");

        public byte[] GetPageAsMetafile(int pageIndex, out long dataSize, bool firstSheetOnly = false) => throw new NotSupportedException("Page rendering is not available");

        public void ExportToPdf(string fileName, bool firstSheetOnly = false) => throw new NotSupportedException("Page rendering is not available");

        public void Dispose()
        {
            workbook?.Close();
        }

        private IRow Row(int row) => sheet.GetRow(row) ?? sheet.CreateRow(row);

        private ICell Cell(int row, int col) => Row(row).GetCell(col) ?? Row(row).CreateCell(col);

        /// <summary>Gives each cell of the range a copy of its style changed by the action.</summary>
        private void Style(CellRange rect, Action<ICellStyle> change)
        {
            for (var row = rect.Top; row <= rect.Bottom; row++)
                for (var col = rect.Left; col <= rect.Right; col++)
                {
                    var cell = Cell(row, col);
                    var style = workbook.CreateCellStyle();
                    style.CloneStyleFrom(cell.CellStyle);
                    change(style);
                    cell.CellStyle = style;
                }
        }
    }
}
