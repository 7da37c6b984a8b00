/*
 * Holds a list's items, a collection view over them for filtering and sorting that is created when
 * first used, and the current item. Changes to the current item reach subclasses through
 * OnCurrentItemChanged.
 */
using System.ComponentModel;
using System.Windows.Data;
using Melnotro.Controls.Wpf;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.Infrastructure.ViewModels
{
    /// <summary>
    /// List view model: its items, the filtered view over them and the current item.
    /// </summary>
    public class BaseItemsViewModel<TEntity> : ViewModelBase, IItemsViewModel<TEntity> where TEntity : NotifyPropertyChangedBase
    {
        private TEntity currentItem;
        private ICollectionView itemsView;

        public BaseItemsViewModel(IMessenger messenger) : base(messenger)
        {
        }

        public ObservableCollectionEx<TEntity> Items { get; set; } = new ObservableCollectionEx<TEntity>();

        /// <summary>
        /// Created from CollectionViewSource's default view of Items on the first read and kept
        /// after that.
        /// </summary>
        public ICollectionView ItemsView => itemsView ?? (itemsView = CollectionViewSource.GetDefaultView(Items));

        public TEntity CurrentItem
        {
            get => currentItem;
            set => SetAndRun(ref currentItem, value, OnCurrentItemChanged);
        }

        /// <summary>
        /// Called from SetAndRun when CurrentItem is set; does nothing here.
        /// </summary>
        protected virtual void OnCurrentItemChanged()
        {
        }
    }
}
