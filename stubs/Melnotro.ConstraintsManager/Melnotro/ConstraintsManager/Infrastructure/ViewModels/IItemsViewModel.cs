// Stand-in for the host's Melnotro.ConstraintsManager.Infrastructure.ViewModels.IItemsViewModel: a view model over a list with a current item.
using Melnotro.Controls.Wpf;

namespace Melnotro.ConstraintsManager.Infrastructure.ViewModels
{
    public interface IItemsViewModel<T>
    {
        ObservableCollectionEx<T> Items { get; }

        T CurrentItem { get; set; }
    }
}
