/*
 * Adds a list of items, and a WPF collection view over that list, to the single-item base classes,
 * in one variant without a filter and one with a filter. Each constructor creates an empty
 * ObservableRangeCollection and gets its default view. Assigning Items replaces the collection,
 * fetches a new view for it, and raises notifications for Items and ItemsView. GetResult is
 * overridden to return the whole collection instead of CurrentItem.
 */
using System.ComponentModel;

using Melnotro.Designer.SystemDesign.Common.Infrastructure.Models;
using Melnotro.Designer.SystemDesign.UI.Extensions;

using AutoMapper;

using Infrastructure.Messaging.Implementation;
using System.Windows.Data;

namespace Melnotro.Designer.SystemDesign.UI.ViewModels
{
    public abstract class BaseItemsViewModel<TEntity> : BaseItemViewModel<TEntity>, IItemsViewModel<TEntity>
        where TEntity : ObservableObject
    {
        protected BaseItemsViewModel()
        {
            // The field has to be set before GetDefaultView runs, because GetDefaultView reads
            // Items.
            items = new ObservableRangeCollection<TEntity>();
            // ItemsView is bound to the collection created just above; replacing Items rebinds it.
            ItemsView = GetDefaultView();
        }

        ObservableRangeCollection<TEntity> items;

        public virtual ObservableRangeCollection<TEntity> Items
        {
            get
            {
                return items;
            }
            set
            {
                // The field is assigned first so that GetDefaultView wraps the new collection and
                // not the old one.
                items = value;
                ItemsView = GetDefaultView();
                // There is no equality check, so assigning the same instance still replaces
                // ItemsView and raises both notifications.
                OnPropertyChanged(nameof(this.Items));
                OnPropertyChanged(nameof(this.ItemsView));
            }
        }

        public virtual ICollectionView ItemsView
        {
            get;
            private set;
        }

        /// <summary>
        /// This virtual method is also called from the constructor. An override therefore runs
        /// before the derived class's constructor body has set any of its fields.
        /// </summary>
        protected virtual ICollectionView GetDefaultView()
        {
            return CollectionViewSource.GetDefaultView(Items);
        }

        /// <summary>
        /// Returns the list rather than CurrentItem, so dialog callers receive every item.
        /// </summary>
        public override object GetResult()
        {
            return items;
        }
    }

    /// <summary>
    /// Repeats the list handling above on the base that carries Filter, since C# classes cannot
    /// inherit from both bases.
    /// </summary>
    public abstract class BaseItemsViewModel<TEntity, TFilter> : BaseItemViewModel<TEntity, TFilter>, IItemsViewModel<TEntity, TFilter>
        where TEntity : ObservableObject
        where TFilter : ObservableObject
    {
        protected BaseItemsViewModel()
        {
            items = new ObservableRangeCollection<TEntity>();
            ItemsView = GetDefaultView();
        }

        ObservableRangeCollection<TEntity> items;

        public virtual ObservableRangeCollection<TEntity> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
                ItemsView = GetDefaultView();
                OnPropertyChanged(nameof(this.Items));
                OnPropertyChanged(nameof(this.ItemsView));
            }
        }

        public virtual ICollectionView ItemsView
        {
            get;
            private set;
        }

        protected virtual ICollectionView GetDefaultView()
        {
            return CollectionViewSource.GetDefaultView(Items);
        }

        public override object GetResult()
        {
            return items;
        }
    }
}
