/*
 * Declares the spreadsheet abstraction both exporters drive, plus small value types for cell
 * positions and ranges. A caller first creates or opens a workbook and activates a worksheet by
 * index. Cells are then read and written by row and column on that active sheet. UsedRows and
 * UsedColsIn describe the occupied area, and the UsedCells extension walks it row by row. The
 * exporters pass sheet 0 and cell (0, 0) as the starting points, and range bounds are inclusive.
 * Rendering members expose page count, metafile pages and PDF output, optionally limited to the
 * first sheet.
 */
using Melnotro.ActiveBOM.Options;
using System;
using System.Collections.Generic;

namespace Melnotro.BOM.Export.Excel.Contracts.Spreadsheets
{
    public enum ExcelFileFormat
    {
        Xls,
        Xlsx,
        Xlsm
    }

    public interface IExcel : IDisposable
    {
        void CreateWorkbook(ExcelFileFormat fileFormat);
        void CreateWorkbookTemplated(string templateFileName, ExcelFileFormat fileFormat);
        void OpenWorkbook(string fileName);
        void SaveWorkbook(string fileName);
        string WorkbookFile { get; }

        int AddWorksheet();
        int WorksheetCount { get; }
        void ActivateWorksheet(int index);
        string WorksheetName { get; set; }

        void InsertRows(int rowPosition, int rowNumber);

        /// <summary>
        /// sourceTop and sourceBottom are inclusive. The templated exporter passes the used column
        /// span of a template row as suggestedUsedColumnRange.
        /// </summary>
        void CopyRows(int sourceTop, int sourceBottom, int targetTop, IntRange? suggestedUsedColumnRange);

        bool TryGetCellText(int row, int col, out string validText);
        bool IsFormulaCell(int row, int col);

        /// <summary>
        /// Set Text or formula
        /// </summary>
        /// <param name="row">Row Index</param>
        /// <param name="col">Column Index</param>
        /// <param name="value">Float number, string, formula etc</param>
        void SetCellValue(int row, int col, object value);

        void SetCellLink(int row, int col, string url, string text, string tip);

        void WriteRange(int top, int left, object[,] values);

        IntRange UsedRows { get; }
        IntRange UsedColsIn(int row);

        string GetCellAddress(int row, int col);
        void DrawCage(CellRange rect);
        void FillCells(CellRange rect);
        void SetColumnWidth(int col, double widthInches);

        void SetColumnsTitleForNoTemplatedWorkbook();
        void SetMarkupForNoTemplatedWorkbook();
        void ApplyPageSettings(IBomPageOptions settings);

        int GetPageCount(Boolean firstSheetOnly = false);
        byte[] GetPageAsMetafile(int pageIndex, out long dataSize, Boolean firstSheetOnly = false);
        void ExportToPdf(string fileName, Boolean firstSheetOnly = false);
    }

    public struct CellPosition
    {
        public int Row { get; }
        public int Column { get; }

        public CellPosition(int row, int column)
        {
            Row = row;
            Column = column;
        }
        
        public CellPosition Add(int rows, int cols)
        {
            return new CellPosition(Row + rows, Column + cols);
        }
    }

    public struct CellRange
    {
        /// <summary>
        /// width and height count cells, so Right and Bottom are inclusive: from row 2, column 1
        /// with width 3 and height 4, the range covers columns 1..3 and rows 2..5.
        /// </summary>
        public CellRange(CellPosition leftTop, int width, int height)
        {
            Left = leftTop.Column;
            Top = leftTop.Row;
            Right = Left + width - 1;
            Bottom = Top + height - 1;
        }
        
        public CellRange(int leftIdx, int topIdx, int rightIdx, int bottomIdx)
        {
            Left = leftIdx;
            Top = topIdx;
            Right = rightIdx;
            Bottom = bottomIdx;
        }
        
        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }

        public int Height => Bottom - Top + 1;
        public int Width => Right - Left + 1;
        /// <summary>
        /// A range with no rows, such as the body of a BOM with zero components (Height 0), counts
        /// as void.
        /// </summary>
        public bool IsVoid => Height <= 0 || Width <= 0;
    }

    public struct IntRange : IEnumerable<int>
    {
        /// <summary>
        /// The bounds (0, -1) give Count 0, and enumeration yields nothing.
        /// </summary>
        public static IntRange Empty { get; } = new IntRange(0, -1);

        public int Min;
        public int Max;

        public IntRange(int minIdx, int maxIdx)
        {
            Min = minIdx;
            Max = maxIdx;
        }

        /// <summary>
        /// Max is inclusive, so the range (3, 5) has Count 3.
        /// </summary>
        public int Count => Max - Min + 1;

        public IEnumerator<int> GetEnumerator()
        {
            // Lazily yields every index from Min up to and including Max.
            for (var i = Min; i <= Max; ++i)
            {
                yield return i;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
    
    public static class ExcelExtensions
    {
        /// <summary>
        /// Lazy iterator that calls UsedColsIn afresh for each used row, so every row can have its
        /// own column span.
        /// </summary>
        public static IEnumerable<CellPosition> UsedCells(this IExcel excel)
        {
            foreach (var row in excel.UsedRows)
            {
                foreach (var col in excel.UsedColsIn(row))
                {
                    yield return new CellPosition(row, col);
                }
            }
        }
    }
}
