/*
 * Keeps a set of distinct items and raises collection and Count notifications so WPF bindings
 * follow it. All storage is a private HashSet. Each mutation that actually changes the set goes
 * through OnChanged, while calls that change nothing raise no event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Collections
{
    /// <summary>
    /// A set that tells its bindings when items come and go; an item already held is not added again.
    /// </summary>
    public class ObservableHashSet<T> : ICollection<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly HashSet<T> items = new HashSet<T>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count => items.Count;

        public bool IsReadOnly => false;

        public void Add(T item)
        {
            // HashSet.Add returns false for an item already held, so a duplicate is dropped
            // without an event, and ICollection's void Add gives the caller no way to tell.
            if (items.Add(item))
            {
                OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
            }
        }

        public bool Remove(T item)
        {
            if (!items.Remove(item))
            {
                return false;
            }

            // A set has no positions, so the removal is told as a reset.
            OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            return true;
        }

        public void Clear()
        {
            // Clearing an already empty set raises no reset.
            if (items.Count == 0)
            {
                return;
            }

            items.Clear();
            OnChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool Contains(T item) => items.Contains(item);

        public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void OnChanged(NotifyCollectionChangedEventArgs args)
        {
            // Count is announced before the collection change, so a handler of either event
            // already sees the new count.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
            CollectionChanged?.Invoke(this, args);
        }
    }
}
