// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.ViewModels.IItemsViewModel<TEntity, TFilter>: a view model of a filtered list.
namespace Melnotro.Designer.SystemDesign.UI.ViewModels
{
    public interface IItemsViewModel<TEntity, TFilter> : IItemsViewModel<TEntity>, IItemViewModel<TEntity, TFilter>
    {
    }
}
