// Stand-in for the host's Melnotro.Controls.Wpf.ObservableItemsCollection: an observable collection of the tree rows.
using System.Collections.ObjectModel;

namespace Melnotro.Controls.Wpf
{
    public class ObservableItemsCollection<T> : ObservableCollection<T>
    {
    }
}
