// Stand-in for the host's Melnotro.Controls.Wpf.ObservableItemsCollection: an observable collection that also tells when a property of one of its items changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Melnotro.Controls.Wpf
{
    public class ObservableItemsCollection<T> : ObservableCollectionEx<T>
    {
        public event EventHandler<ItemPropertyChangedEventArgs<T>> ItemChanged;

        /// <summary>Puts the items in the order of the key, moving each into place.</summary>
        public void Sort<TKey>(Func<T, TKey> keySelector)
        {
            var sorted = this.OrderBy(keySelector).ToList();
            for (var i = 0; i < sorted.Count; i++)
            {
                var index = IndexOf(sorted[i]);
                if (index != i)
                {
                    Move(index, i);
                }
            }
        }

        public void ReplaceAll(IEnumerable<T> items)
        {
            Clear();
            AddRange(items);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Watch(item, true);
        }

        protected override void SetItem(int index, T item)
        {
            Watch(this[index], false);
            base.SetItem(index, item);
            Watch(item, true);
        }

        protected override void RemoveItem(int index)
        {
            Watch(this[index], false);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                Watch(item, false);
            }

            base.ClearItems();
        }

        private void Watch(T item, bool watch)
        {
            if (item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged -= OnItemPropertyChanged;
                if (watch)
                {
                    notifying.PropertyChanged += OnItemPropertyChanged;
                }
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) =>
            ItemChanged?.Invoke(this, new ItemPropertyChangedEventArgs<T>((T)sender, e.PropertyName));
    }
}
