using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// The list of wrappers a data object offers the panel; the owner's action runs after each
    /// change of the list.
    /// </summary>
    public class WrapperList<T> : ObservableCollection<T>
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

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            externalNotify?.Invoke();
        }
    }
}
