using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// The list of wrappers a data object offers the panel; the owner's action runs after each
    /// change of the list.
    /// </summary>
    public class WrapperList<T> : ObservableCollection<T>, INotifyEnumerator<T>
    {
        private readonly Action externalNotify;

        public WrapperList()
        {
        }

        public WrapperList(Action externalNotify)
        {
            this.externalNotify = externalNotify;
        }

        public WrapperList(IEnumerable<T> items) : base(items)
        {
        }

        public void NotifyPropertiesChanged()
        {
            NotifyPropertiesChanged(true);
        }

        /// <summary>
        /// Each wrapper re-reads its values; the owner's action runs only for a notification from
        /// outside, since the owner's action itself notifies with false.
        /// </summary>
        public void NotifyPropertiesChanged(bool isExternalNotify)
        {
            foreach (var item in this)
                (item as INotifyObject)?.NotifyPropertiesChanged();
            if (isExternalNotify)
                externalNotify?.Invoke();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            externalNotify?.Invoke();
        }
    }
}
