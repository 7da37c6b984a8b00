// Stand-in for DevExpress.Xpf.Grid.ItemsSourceChangedEventArgs: the old and the new items source of a data control.
using System;
using System.Collections;

namespace DevExpress.Xpf.Grid
{
    public class ItemsSourceChangedEventArgs : EventArgs
    {
        public ItemsSourceChangedEventArgs(IEnumerable oldItemsSource, IEnumerable newItemsSource)
        {
            OldItemsSource = oldItemsSource;
            NewItemsSource = newItemsSource;
        }

        public IEnumerable OldItemsSource { get; }

        public IEnumerable NewItemsSource { get; }
    }
}
