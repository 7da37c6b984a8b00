/*
 * Two view model contracts that expose a current item of type TEntity; the second also adds a
 * Filter of type TFilter.
 */
namespace Melnotro.VariantManager.UI.Infrastructure.ViewModels
{
    public interface IItemViewModel<TEntity> : IViewModel
    {
        TEntity CurrentItem { get; set; }
    }

    public interface IItemViewModel<TEntity, TFilter> : IViewModel
    {
        TEntity CurrentItem { get; set; }
        TFilter Filter { get; set; }
    }
}
