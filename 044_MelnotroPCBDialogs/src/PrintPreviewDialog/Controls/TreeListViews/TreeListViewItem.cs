/*
 * List view item container that carries the LayerTreeNode it displays. It raises PropertyChanged
 * when that node is replaced, so bindings to Node update.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews
{
    public class TreeListViewItem : ListViewItem, INotifyPropertyChanged
    {
        private LayerTreeNode node;

        public LayerTreeNode Node
        {
            get => node;
            set
            {
                // The notification is raised on every assignment, even when the same node is
                // assigned again.
                node = value;
                OnPropertyChanged(nameof(Node));
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
