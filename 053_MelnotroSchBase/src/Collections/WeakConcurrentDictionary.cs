using System;
using System.Collections.Concurrent;

namespace Melnotro.Sch.Base.Collections
{
    /// <summary>
    /// A thread-safe map that holds its values weakly: a value that was collected reads as absent.
    /// </summary>
    public class WeakConcurrentDictionary<TKey, TValue> where TValue : class
    {
        private readonly ConcurrentDictionary<TKey, WeakReference<TValue>> map = new ConcurrentDictionary<TKey, WeakReference<TValue>>();

        public bool TryGetValue(TKey key, out TValue value)
        {
            value = null;
            return map.TryGetValue(key, out var reference) && reference.TryGetTarget(out value);
        }
    }
}
