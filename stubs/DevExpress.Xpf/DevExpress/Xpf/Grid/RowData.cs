// Stand-in for DevExpress.Xpf.Grid.RowData: the data of a row the view shows, attached to its row element.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class RowData
    {
        public static readonly DependencyProperty RowDataProperty = DependencyProperty.RegisterAttached("RowData", typeof(RowData), typeof(RowData));

        public object Row { get; set; }

        public bool IsRowVisible { get; set; }

        public RowHandle RowHandle { get; set; }

        public static RowData GetRowData(DependencyObject element) => (RowData)element?.GetValue(RowDataProperty);
    }
}
