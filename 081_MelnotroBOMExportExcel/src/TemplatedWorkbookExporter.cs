/*
 * Fills a template workbook sheet by sheet from an IExportDataSource. On each sheet, every
 * "Field=name" cell is first replaced by a report-wide value. Next, the single row holding
 * "Column=name" markers is located. The rows beneath it are grown to one per data row by inserting
 * rows and copying template rows. Each marker column then gets its display name and a column of
 * values. Unknown columns, failed writes and markers spread over several rows are collected in
 * Errors instead of stopping the export, and sheet 0 is active again at the end.
 */
using Melnotro.BOM.Export.Excel.Contracts.Data;
using Melnotro.BOM.Export.Excel.Contracts.Spreadsheets;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.BOM.Export.Excel
{
    public class TemplatedWorkbookExporter
    {
        /// <summary>
        /// Shared by all sheets and never cleared, so it collects problems for the whole workbook.
        /// </summary>
        private readonly List<string> errors = new List<string>();

        private IExcel Excel { get; }
        private IExportDataSource DataSource { get; }
        private IProgressCallback Progress { get; }

        public IReadOnlyList<string> Errors => errors.AsReadOnly();

        public TemplatedWorkbookExporter(IExcel excel, IExportDataSource dataSource, IProgressCallback progress)
        {
            Excel = excel;
            DataSource = dataSource;
            Progress = progress;
        }

        public void FillInWorkbook()
        {
            // An empty workbook is left as it is, without any sheet being activated.
            if (Excel.WorksheetCount <= 0) return;

            for (var sheetIndex = 0; sheetIndex < Excel.WorksheetCount; ++sheetIndex)
            {
                Excel.ActivateWorksheet(sheetIndex);
                FillInActiveSheet();
            }

            Excel.ActivateWorksheet(0);
        }

        /// <summary>
        /// A cell counts as an entry when its trimmed text starts with entry (case-sensitive),
        /// contains "=" and is not a formula. The value is the trimmed text after the first "=", so
        /// "  Column = Designator " gives "Designator".
        /// </summary>
        private static bool TryGetTemplateEntry(IExcel excel, string entry, int row, int col, out string entryValue)
        {
            entryValue = null;
            if (!excel.TryGetCellText(row, col, out string cellText))
            {
                return false;
            }

            cellText = cellText.Trim();
            if (!cellText.StartsWith(entry))
            {
                return false;
            }

            var equalSignIndex = cellText.IndexOf("=", StringComparison.Ordinal);
            if (equalSignIndex < 0)
            {
                return false;
            }

            //  Do not interfere with Excel business!
            if (excel.IsFormulaCell(row, col))
            {
                return false;
            }

            entryValue = cellText.Substring(equalSignIndex + 1, cellText.Length - equalSignIndex - 1).Trim();
            return true;
        }

        /**
        /// Simplistic row insertion algorithm, seems good enough 
        ///
        /// The heuristic assumes that number of rows specified in the template file is the correct amount for table headers and footers
        /// The heuristic copies as many rows from the template file as needed if the number of BOM rows exceeds original template declaration 
        */
        private void ExtendGridBlank(IExcel excel, int headerRowIdx, int templateTableRowsToCopyFromCount,
             int templateTableRowsTotalCount, int rowCount)
        {
            // With the caller's arguments (2, 3) and the header at row h, data rows are
            // h+1..h+rowCount, and the filled rows below the header are doubled by repeated
            // copies. Example with h = 0 and rowCount = 10: 7 rows are inserted at position 3,
            // then rows 1-2 are copied to 3-4, rows 1-4 to 5-8, and rows 1-2 to 9-10.
            var firstRowToCopy = headerRowIdx + templateTableRowsToCopyFromCount;

            // For rowCount 10 this is 10 - 2 + 4 - 2 = 10, which equals the 7 inserted rows plus 3
            // copy passes reported below.
            var progressTotalCount = rowCount - templateTableRowsToCopyFromCount + (int)Math.Ceiling(Math.Log(rowCount, 2)) - 2;
            using (Progress.BeginEnd($"Inserting new rows for Sheet: {excel.WorksheetName}", progressTotalCount))
            {
                // Rows are inserted only when the data needs more than templateTableRowsTotalCount
                // rows counted from the header.
                if (rowCount > templateTableRowsTotalCount)
                {
                    excel.InsertRows(firstRowToCopy + 1, rowCount - templateTableRowsTotalCount);
                    Progress.Update(rowCount - templateTableRowsTotalCount);
                }

                // The column span of the row at firstRowToCopy is used as the suggested column
                // range for every copy.
                var usedColumns = excel.UsedColsIn(firstRowToCopy);
                var lastRowToCopyTo = firstRowToCopy - 1 + rowCount - 1;

                var sourceHeadIndex = firstRowToCopy - 1;
                var targetHeadIndex = firstRowToCopy;
                while (targetHeadIndex < lastRowToCopyTo)
                {
                    // Each pass copies at most the block filled so far and never goes past
                    // lastRowToCopyTo.
                    var rowsAvailableToRead = Math.Min(targetHeadIndex - sourceHeadIndex + 1, lastRowToCopyTo - targetHeadIndex);
                    excel.CopyRows(
                        sourceHeadIndex,
                        sourceHeadIndex + rowsAvailableToRead - 1,
                        targetHeadIndex + 1,
                        usedColumns
                        );
                    targetHeadIndex += rowsAvailableToRead;
                    Progress.Update(1);
                }
            }
        }

        private void FillInActiveSheet()
        {
            using (Progress.BeginEnd($"Preparing report fields for Sheet: {Excel.WorksheetName}", 0))
            {
                FillInReportWideFields(); // can be performed immediately after extracting report-wide field values
            }

            WriteTable();
        }

        private void WriteTable()
        {
            // Only a sheet with markers on exactly one row gets a table. A sheet without markers,
            // or with markers on several rows, keeps only its Field replacements.
            if (!TryFindRowWithColumnHeader(out var headerRow))
            {
                return; // nothing to fill. Table header was not found...
            }

            // At this point we know that header slot is found as well as schema (what fields are needed to be filled in)
            ExtendGridBlank(Excel, headerRow, 2, 3, DataSource.RowCount);

            // Values go into the rows directly under the header, which ExtendGridBlank has just
            // grown to DataSource.RowCount.
            FillInTableCells(headerRow);
        }

        private void FillInTableCells(int headerRow)
        {
            // Only columns used in the header row are scanned. Each marker cell is replaced by its
            // display name, and the values are written below it.
            var usedColumns = Excel.UsedColsIn(headerRow);

            using (Progress.BeginEnd($"Populating data for Sheet: {Excel.WorksheetName}", usedColumns.Count))
            {
                foreach (var col in usedColumns)
                {
                    Progress.Update(1);
                    if (!TryGetTemplateEntry(Excel, "Column", headerRow, col, out string name))
                    {
                        continue; // Column maybe shifted to the right, no header
                    }

                    try
                    {
                        if (!DataSource.TryGetColumnDefinition(name, out ColumnDefinition dataColumn))
                        {
                            // An unknown column leaves a visible error text in the marker cell
                            // plus an entry in Errors, and its data is skipped.
                            Excel.SetCellValue(headerRow, col, "#Column Name Error:' " + name);
                            errors.Add("No data for Column=" + name + " found");
                            continue;
                        }

                        Excel.SetCellValue(headerRow, col, dataColumn.DisplayName); // Display name
                        var columnNonEmpty = false;
                        // nCols holds the data row count, and the block is one column wide.
                        var nCols = DataSource.RowCount;
                        var arr = new object[nCols, 1];
                        for (var row = 0; row < nCols; row++)
                        {
                            if (DataSource.TryGetRowCellValue(row, dataColumn.Name, out var value))
                            {
                                // Only strings starting with "=" get the apostrophe prefix; other
                                // values are written unchanged.
                                arr[row, 0] = ExportHelper.GetEscapedExcelFormula(value);
                                columnNonEmpty = true;
                            }
                        }

                        // Avoid excessive cell coloring when writing empty arr
                        if (columnNonEmpty)
                        {
                            Excel.WriteRange(headerRow + 1, col, arr);
                        }
                    }
                    catch (Exception e)
                    {
                        errors.Add("Failed To Update Cells For Field: " + name + "\n\nReason: " + e.Message);
                    }
                }
            }
        }

        private void FillInReportWideFields()
        {
            // Every used cell is checked. A "Field=Title" cell becomes the value with an
            // apostrophe prefix, or "<Parameter Title not found>" when the data source has no such
            // field.
            foreach (var pos in Excel.UsedCells())
            {
                if (!TryGetTemplateEntry(Excel, "Field", pos.Row, pos.Column, out string name))
                {
                    continue;
                }

                var readingSuccessful = DataSource.TryGetFieldValue(name, out var value);
                var valueToSet = readingSuccessful ? "'" + value : ("<Parameter " + name + " not found>");
                Excel.SetCellValue(pos.Row, pos.Column, valueToSet);
            }
        }

        private bool TryFindRowWithColumnHeader(out int headerRowIdx)
        {
            // Row -1 means no marker has been seen yet.
            var candidate = new CellPosition(-1, -1);

            List<CellPosition> usedCells;
            using (Progress.BeginEnd($"Preparing data for Sheet: {Excel.WorksheetName}", 0))
            {
                // The used cells are listed up front, and their count becomes the progress total
                // for the scan.
                usedCells = Excel.UsedCells().ToList();
            }

            using (Progress.BeginEnd($"Updating fields for Sheet: {Excel.WorksheetName}", usedCells.Count))
            {
                foreach (var pos in usedCells)
                {
                    Progress.Update(1);
                    if (!TryGetTemplateEntry(Excel, "Column", pos.Row, pos.Column, out string _))
                    {
                        continue; // Column maybe shifted to the right, no header
                    }
                    
                    // Markers on a second row are treated as a template error; the false result
                    // with index -1 is what the caller receives.
                    if (candidate.Row >= 0 && pos.Row != candidate.Row)
                    {
                        errors.Add("More than one spreadsheet row has Column Fields\n\nCells "
                                    + Excel.GetCellAddress(pos.Row, pos.Column) + " and "
                                    + Excel.GetCellAddress(candidate.Row, candidate.Column) + "'");
                        headerRowIdx = -1; // Return -1 for templates with multiple tables.
                        return false;
                    }

                    // Keeps the latest marker on the row. On success only its Row is used; its
                    // address appears in the error message if a later marker sits on another row.
                    candidate = pos;

                }
            }
            
            // False with -1 when no cell holds a Column marker.
            headerRowIdx = candidate.Row;
            return candidate.Row >= 0;
        }
    }
}
