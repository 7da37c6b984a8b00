/*
 * Extends both item view model contracts with an ObservableCollectionEx of items. TEntity, and in
 * the filtered form TFilter too, must derive from NotifyPropertyChangedBase.
 */
using Melnotro.Controls.Wpf;

namespace Melnotro.VariantManager.UI.Infrastructure.ViewModels
{
    public interface IItemsViewModel<TEntity> : IItemViewModel<TEntity> where TEntity : NotifyPropertyChangedBase
    {
        ObservableCollectionEx<TEntity> Items { get; set; }
    }

    public interface IItemsViewModel<TEntity, TFilter> : IItemViewModel<TEntity, TFilter> where TEntity : NotifyPropertyChangedBase
        where TFilter : NotifyPropertyChangedBase
    {
        ObservableCollectionEx<TEntity> Items { get; set; }
    }
}
