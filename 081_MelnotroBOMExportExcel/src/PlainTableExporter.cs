/*
 * Writes the BOM as one table: a header row of column display names, then one row per component.
 * Columns follow the manager's visible column list, in its order and with its widths. The header
 * is written cell by cell and the body as a single two-dimensional block. Both areas are then
 * framed, the header is filled, and the column widths are set.
 */
using Melnotro.BOM.Export.Excel.Contracts.Spreadsheets;
using System;
using System.Linq;

namespace Melnotro.BOM.Export.Excel
{
    public class PlainTableExporter
    {
        private IExcel Excel { get; }
        private IBomManager Manager { get; }

        public PlainTableExporter(IExcel excel, IBomManager manager)
        {
            Excel = excel;
            Manager = manager;
        }

        /// <summary>
        /// Fill Table Cells in excel file
        /// </summary>
        public void WriteTable(CellPosition position)
        {
            var headerRect = WriteHeader(position);
            // The body starts directly below the header, which is always one row high.
            var bodyRect = WriteBody(position.Add(headerRect.Height, 0));

            // Draw cage
            FormatGrid(headerRect, bodyRect);
        }

        private void FormatGrid(CellRange headerRect, CellRange bodyRect)
        {
            Excel.DrawCage(headerRect);
            Excel.FillCells(headerRect);
            Excel.DrawCage(bodyRect);

            var columns = Manager.Options.VisibleOrder.ToList();

            for (var col = 0; col < columns.Count; ++col)
            {
                // Item2 of each visible column entry is read as a width in pixels.
                var widthPx = columns[col].Item2;
                var width = ToInches(widthPx);
                Excel.SetColumnWidth(headerRect.Left + col, width);
            }
        }

        private CellRange WriteBody(CellPosition position)
        {
            var columns = Manager.Options.VisibleOrder.ToList();
            // Cells for parameters a component lacks stay null in the block.
            var arr = new object[Manager.Schema.Components.Count, columns.Count];
            var row = 0;

            foreach (var component in Manager.Schema.Components)
            {
                for (var col = 0; col < columns.Count; ++col)
                {
                    if (component.Parameters.TryGet(columns[col].Item1, out var parameter))
                    {
                        // Every string value gets an apostrophe prefix, unlike the templated path,
                        // which prefixes only strings starting with "=".
                        arr[row, col] = ExportHelper.GetEscapedValue(parameter.Value);
                    }
                }
                ++row;
            }

            Excel.WriteRange(position.Row, position.Column, arr);

            // With zero components, the returned body range has Height 0 and is void.
            return new CellRange(
                position,
                columns.Count,
                Manager.Schema.Components.Count
                );
        }

        private CellRange WriteHeader(CellPosition position)
        {
            var columns = Manager.Options.VisibleOrder.ToList();
            for (var col = 0; col < columns.Count; ++col)
            {
                var settingParameter = columns[col].Item1;
                var value = ExportHelper.GetColumnDisplayName(Manager, settingParameter);
                Excel.SetCellValue(position.Row, position.Column + col, value);
            }
            return new CellRange(
                position,
                columns.Count, 1
                );
        }

        private double ToInches(int pixels96Dpi)
        {
            // Divides by 88, so a 176-pixel column becomes 2.0 inches.
            return pixels96Dpi / 88.0;
        }
    }
}
