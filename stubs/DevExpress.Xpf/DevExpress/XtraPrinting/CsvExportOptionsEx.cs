// Stand-in for DevExpress.XtraPrinting.CsvExportOptionsEx: the settings of a grid's CSV export.
using System.Text;
using DevExpress.Export;

namespace DevExpress.XtraPrinting
{
    public class CsvExportOptionsEx
    {
        public ExportType ExportType { get; set; }

        public Encoding Encoding { get; set; } = Encoding.UTF8;

        public string Separator { get; set; } = ",";

        public bool QuoteStringsWithSeparators { get; set; } = true;

        public event CustomizeCellEventHandler CustomizeCell;

        /// <summary>The cell's value after the handlers have seen it.</summary>
        internal object RaiseCustomizeCell(SheetAreaType areaType, string fieldName, object value)
        {
            var args = new CustomizeCellEventArgs { AreaType = areaType, ColumnFieldName = fieldName, Value = value };
            CustomizeCell?.Invoke(args);
            return args.Value;
        }
    }
}
