/*
 * A bounded key-value store that holds at most a set number of entries. A dictionary keeps the
 * entries and a queue records keys in first-insertion order, so the earliest-added keys are
 * evicted first. Both members lock the same dictionary.
 */
using System.Collections.Generic;

namespace SelsaRix.UploaderStorage
{
    /// <summary>
    /// A dictionary that keeps at most the given number of entries, dropping the oldest first.
    /// </summary>
    public class QueueDictionary<TKey, TValue>
    {
        private readonly int _capacity;
        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();
        private readonly Queue<TKey> _order = new Queue<TKey>();

        public QueueDictionary(int capacity)
        {
            _capacity = capacity;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_items)
            {
                return _items.TryGetValue(key, out value);
            }
        }

        public void Add(TKey key, TValue value)
        {
            lock (_items)
            {
                // A key that is overwritten is not queued again, so it keeps its original place in
                // the eviction order.
                if (!_items.ContainsKey(key))
                    _order.Enqueue(key);
                _items[key] = value;
                // With capacity 2, adding A, B and then C gives a count of 3, so A is dequeued and
                // removed. With capacity zero, every add is undone at once.
                while (_items.Count > _capacity)
                    _items.Remove(_order.Dequeue());
            }
        }
    }
}
