/*
 * Wraps any object as a header row item; replacing Data goes through the base Set to raise change
 * notification.
 */
using Melnotro.Controls.Wpf;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews
{
    public class LayersTreeListHeader : NotifyPropertyChangedBase
    {
        private object data;

        public LayersTreeListHeader(object data)
        {
            this.data = data;
        }

        public object Data
        {
            get => data;
            set => Set(ref data, value);
        }
    }
}
