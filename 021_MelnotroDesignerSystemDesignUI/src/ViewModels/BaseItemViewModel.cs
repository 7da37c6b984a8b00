/*
 * Keeps one current item of type TEntity for a view model, raises change notification when it is
 * assigned, and then calls an overridable hook. GetResult hands back that item, and ExpectedType
 * reports TEntity. The two-parameter variant adds a Filter object with the same notify-on-set
 * behaviour.
 */
using System;

using Melnotro.Designer.SystemDesign.Common.Infrastructure.Models;
using Melnotro.Designer.SystemDesign.UI.Messages;

using AutoMapper;

namespace Melnotro.Designer.SystemDesign.UI.ViewModels
{
    public class BaseItemViewModel<TEntity> : ViewModelBase, IItemViewModel<TEntity>
        where TEntity : ObservableObject
	{
        TEntity currentItem;
        public virtual TEntity CurrentItem
        {
            get
            {
                return currentItem;
            }
            set
            {
                this.SetAndNotify(ref currentItem, value);
                // The hook runs after every assignment. This includes one that sets the same value
                // again, because the outcome of SetAndNotify is not checked.
                OnCurrentItemChanged();
            }
        }

        public override Type ExpectedType => typeof(TEntity);

        protected virtual void OnCurrentItemChanged()
        { }

        /// <summary>
        /// The result is CurrentItem, which is null if nothing was ever assigned.
        /// </summary>
        public override object GetResult()
        {
            return CurrentItem;
        }
    }

    public class BaseItemViewModel<TEntity, TFilter> : BaseItemViewModel<TEntity>, IItemViewModel<TEntity, TFilter>
        where TEntity : ObservableObject
        where TFilter : ObservableObject
    {
        TFilter filter;
        public TFilter Filter
        {
            get
            {
                return filter;
            }
            set
            {
                this.SetAndNotify(ref filter, value);
            }
        }
    }
}
