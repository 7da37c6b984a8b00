// Stand-in for DevExpress.Xpf.Grid.SelectedItemChangedEventArgs: the grid's selected item changed.
using System;

namespace DevExpress.Xpf.Grid
{
    public class SelectedItemChangedEventArgs : EventArgs
    {
        public object OldItem { get; set; }

        public object NewItem { get; set; }
    }
}
