// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.ViewModels.IItemsViewModel: a view model of a list.
using Melnotro.Designer.SystemDesign.UI.Extensions;

namespace Melnotro.Designer.SystemDesign.UI.ViewModels
{
    public interface IItemsViewModel<TEntity> : IItemViewModel<TEntity>
    {
        ObservableRangeCollection<TEntity> Items { get; }
    }
}
