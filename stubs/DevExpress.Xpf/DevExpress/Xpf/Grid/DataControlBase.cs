// Stand-in for DevExpress.Xpf.Grid.DataControlBase: a data-bound control.
using System.Collections;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class DataControlBase : Control
    {
        public const int InvalidRowHandle = int.MinValue;

        public IEnumerable ItemsSource { get; set; }

        public object CurrentItem { get; set; }

        public object SelectedItem { get; set; }

        public DataViewBase View { get; set; }

        public ColumnBase CurrentColumn { get; set; }

        public virtual void UnselectAll()
        {
        }
    }
}
