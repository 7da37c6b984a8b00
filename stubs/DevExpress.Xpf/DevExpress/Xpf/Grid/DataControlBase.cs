// Stand-in for DevExpress.Xpf.Grid.DataControlBase: a data-bound control.
using System.Collections;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class DataControlBase : Control
    {
        public const int InvalidRowHandle = int.MinValue;

        private IEnumerable itemsSource;

        /// <summary>Raises ItemsSourceChanged with the old and the new source when it is replaced.</summary>
        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                var old = itemsSource;
                itemsSource = value;
                ItemsSourceChanged?.Invoke(this, new ItemsSourceChangedEventArgs(old, value));
            }
        }

        public event System.EventHandler<ItemsSourceChangedEventArgs> ItemsSourceChanged;

        public object CurrentItem { get; set; }

        public object SelectedItem { get; set; }

        public DataViewBase View { get; set; }

        public ColumnBase CurrentColumn { get; set; }

        public virtual void UnselectAll()
        {
        }

        /// <summary>The view of the grid an element belongs to: a view is its own, a grid gives its view; anything else has none here.</summary>
        public static DataViewBase GetActiveView(System.Windows.DependencyObject element) =>
            element as DataViewBase ?? (element as DataControlBase)?.View;
    }
}
