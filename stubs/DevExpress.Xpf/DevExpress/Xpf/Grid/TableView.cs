// Stand-in for DevExpress.Xpf.Grid.TableView: a grid view that reports cell validation and cell edits.
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;

namespace DevExpress.Xpf.Grid
{
    public class TableView : GridViewBase
    {
        public event EventHandler<GridCellValidationEventArgs> ValidateCell;

        public event EventHandler<GridMenuEventArgs> ShowGridMenu;

        public event EventHandler<RowDoubleClickEventArgs> RowDoubleClick;

        public event EventHandler<RowAllowEventArgs> GroupRowCollapsing;

        /// <summary>Writes a header row of field names and then every row, as the one sheet of an .xlsx workbook.</summary>
        public void ExportToXlsx(string filePath)
        {
            XNamespace ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            const string relationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            var grid = (GridControl)DataControl;
            var rows = new[] { grid.Columns.Select(column => (object)column.FieldName) }.Concat(
                (grid.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>()).Select((row, index) => grid.Columns.Select(column => grid.GetCellValue(index, column.FieldName))));
            using (var package = Package.Open(filePath, FileMode.Create))
            {
                var workbook = package.CreatePart(new Uri("/xl/workbook.xml", UriKind.Relative), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml");
                package.CreateRelationship(workbook.Uri, TargetMode.Internal, relationships + "/officeDocument");
                var sheet = package.CreatePart(new Uri("/xl/worksheets/sheet1.xml", UriKind.Relative), "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml");
                var sheetId = workbook.CreateRelationship(new Uri("worksheets/sheet1.xml", UriKind.Relative), TargetMode.Internal, relationships + "/worksheet").Id;
                using (var stream = workbook.GetStream())
                    new XElement(ns + "workbook", new XElement(ns + "sheets", new XElement(ns + "sheet", new XAttribute("name", "Sheet1"), new XAttribute("sheetId", 1), new XAttribute(XNamespace.Get(relationships) + "id", sheetId)))).Save(stream);
                // Every cell is written as an inline string, so numbers and dates reach the sheet
                // as text. DevExpress writes typed cells that keep the columns' formatting.
                using (var stream = sheet.GetStream())
                    new XElement(ns + "worksheet", new XElement(ns + "sheetData", rows.Select(cells => new XElement(ns + "row",
                        cells.Select(value => new XElement(ns + "c", new XAttribute("t", "inlineStr"), new XElement(ns + "is", new XElement(ns + "t", value)))))))).Save(stream);
            }
        }

        /// <summary>Writes the CSV to the file at the path.</summary>
        public void ExportToCsv(string filePath, DevExpress.XtraPrinting.CsvExportOptionsEx options)
        {
            using (var stream = File.Create(filePath))
            {
                ExportToCsv(stream, options);
            }
        }

        /// <summary>Writes a header row and then every row as CSV, each cell through the options' CustomizeCell.</summary>
        public void ExportToCsv(Stream stream, DevExpress.XtraPrinting.CsvExportOptionsEx options)
        {
            var grid = (GridControl)DataControl;
            var writer = new StreamWriter(stream, options.Encoding);
            string Field(object value)
            {
                var text = value?.ToString() ?? string.Empty;
                return options.QuoteStringsWithSeparators && text.Contains(options.Separator) ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
            }

            writer.WriteLine(string.Join(options.Separator, grid.Columns.Select(column =>
                Field(options.RaiseCustomizeCell(DevExpress.Export.SheetAreaType.Header, column.FieldName, column.Header ?? column.FieldName)))));
            var rowCount = grid.ItemsSource?.Cast<object>().Count() ?? 0;
            for (var row = 0; row < rowCount; row++)
            {
                writer.WriteLine(string.Join(options.Separator, grid.Columns.Select(column =>
                    Field(options.RaiseCustomizeCell(DevExpress.Export.SheetAreaType.DataArea, column.FieldName, grid.GetCellValue(row, column.FieldName))))));
            }

            writer.Flush();
        }

        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;

        public event EventHandler<CellValueChangedEventArgs> CellValueChanging;

        public event EventHandler<EditorEventArgs> HiddenEditor;

        public event EventHandler<ShowingEditorEventArgs> ShowingEditor;

        public System.Collections.Generic.List<GridCell> SelectedCells { get; } = new System.Collections.Generic.List<GridCell>();

        public System.Collections.Generic.IList<GridCell> GetSelectedCells() => SelectedCells;

        public void SelectCell(int rowHandle, GridColumn column) => SelectedCells.Add(new GridCell(rowHandle, column));

        /// <summary>What lies under an element of the view: a column header where the element sits in one.</summary>
        public TableViewHitInfo CalcHitInfo(System.Windows.DependencyObject element)
        {
            var header = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<GridColumnHeader>(element);
            return new TableViewHitInfo(header?.DataContext as GridColumn);
        }

        public bool AllowPerPixelScrolling { get; set; }

        public bool AutoWidth { get; set; }

        public bool AllowEditing { get; set; }

        public bool IsColumnMenuEnabled { get; set; }

        public bool IsRowCellMenuEnabled { get; set; }

        public bool ShowGroupPanel { get; set; }

        public bool ShowTotalSummary { get; set; }

        public GridViewNavigationStyle NavigationStyle { get; set; }

        public UseLightweightTemplates UseLightweightTemplates { get; set; }

        public GroupSummaryDisplayMode GroupSummaryDisplayMode { get; set; }
    }
}
