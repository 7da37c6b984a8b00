// Stand-in for the host's Melnotro.Controls.Wpf.ObservableCollectionEx: a collection whose change events can be held back.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Melnotro.Controls.Wpf
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        private int suppressCount;

        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(System.Collections.Generic.IEnumerable<T> items) : base(items)
        {
        }

        /// <summary>Holds back change events until the block is disposed, then raises one reset.</summary>
        public IDisposable DeclareSuppressChangeEventsBlock()
        {
            suppressCount++;
            return new Block(this);
        }

        /// <summary>Adds the items with one reset event instead of one event an item.</summary>
        public void AddRangeSuppressChangeEvents(System.Collections.Generic.IEnumerable<T> items)
        {
            using (DeclareSuppressChangeEventsBlock())
            {
                foreach (var item in items)
                {
                    Add(item);
                }
            }
        }

        /// <summary>Adds the given items with one reset event.</summary>
        public void AddRangeSuppressChangeEvents(params T[] items)
        {
            AddRangeSuppressChangeEvents((System.Collections.Generic.IEnumerable<T>)items);
        }

        /// <summary>Replaces the whole content with the items, raising one reset event.</summary>
        public void ReplaceAllSuppressChangeEvents(System.Collections.Generic.IEnumerable<T> items)
        {
            using (DeclareSuppressChangeEventsBlock())
            {
                Clear();
                foreach (var item in items)
                {
                    Add(item);
                }
            }
        }

        /// <summary>The item at the index, or false when the index is outside the collection.</summary>
        public bool TryGetValue(int index, out T item)
        {
            var found = index >= 0 && index < Count;
            item = found ? this[index] : default;
            return found;
        }

        /// <summary>Orders the items by the key, raising one reset event.</summary>
        public void Sort<TKey>(Func<T, TKey> keySelector)
        {
            ReplaceAllSuppressChangeEvents(System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(this, keySelector)));
        }

        public void AddRange(System.Collections.Generic.IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (suppressCount == 0)
            {
                base.OnCollectionChanged(e);
            }
        }

        private sealed class Block : IDisposable
        {
            private ObservableCollectionEx<T> owner;

            public Block(ObservableCollectionEx<T> owner) => this.owner = owner;

            public void Dispose()
            {
                if (owner != null && --owner.suppressCount == 0)
                {
                    owner.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }

                owner = null;
            }
        }
    }
}
