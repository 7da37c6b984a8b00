// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.ViewModels.IItemViewModel<TEntity, TFilter>: a view model of one item with a filter.
namespace Melnotro.Designer.SystemDesign.UI.ViewModels
{
    public interface IItemViewModel<TEntity, TFilter> : IItemViewModel<TEntity>
    {
        TFilter Filter { get; set; }
    }
}
