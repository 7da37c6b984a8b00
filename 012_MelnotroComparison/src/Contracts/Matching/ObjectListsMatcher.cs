/*
 * Pairs the items of two lists by trying each key method in turn. A first-list item is paired with
 * the second-list item at the earliest index that has the same key. Paired slots are nulled out,
 * so later methods see only leftovers. Unpaired items are emitted last, first-list ones before
 * second-list ones.
 */
using System.Collections.Generic;
using System.Linq;
using RT_LoggerInterfaces;

namespace Melnotro.Comparison.Contracts.Matching
{
    public class ObjectListsMatcher<TItem> : CollectionMatcher<TItem>
        where TItem : class
    {
        private readonly IMatchingMethodsProvider methodsProvider;

        public ObjectListsMatcher(IMatchingMethodsProvider methodsProvider, ILogger logger) : base(logger)
        {
            this.methodsProvider = methodsProvider;
        }

        /// <summary>
        /// Maps each non-empty key to the index of its first holder. Nulled-out slots and repeated
        /// keys are skipped.
        /// </summary>
        private Dictionary<string, int> GetIndex(TItem[] list, GetMatchKeyDelegate getKey)
        {
            var result = new Dictionary<string, int>();
            for (var i = 0; i < list.Length; i++)
            {
                var item = list[i];
                if (item == null)
                    continue;

                var key = getKey(item);
                if (string.IsNullOrEmpty(key) || result.ContainsKey(key))
                    continue;

                result.Add(key, i);
            }

            return result;
        }

        private string GetAnyKey(TItem item)
        {
            var method = methodsProvider.Methods.FirstOrDefault();
            if (method == null)
                return null;

            return method(item);
        }

        protected override IEnumerable<ObjectPair<TItem>> DoMatch(IEnumerable<TItem> list1, IEnumerable<TItem> list2)
        {
            var items1 = list1.ToArray();
            var items2 = list2.ToArray();
            foreach (var getKey in methodsProvider.Methods)
            {
                // The index is rebuilt for each method, so items consumed by earlier methods are
                // excluded.
                var index2 = GetIndex(items2, getKey);
                for (var j = 0; j < items1.Length; j++)
                {
                    var item1 = items1[j];
                    if (item1 == null)
                        continue;

                    var key1 = getKey(item1);
                    int k;
                    if (!string.IsNullOrEmpty(key1) && index2.TryGetValue(key1, out k))
                    {
                        Logger.Debug($"Matching: match found for item \"{key1}\"");
                        // Removing the key stops later first-list items with the same key from
                        // reusing this item. For example, with items1 [a1, a2] both keyed "x" and
                        // items2 [b] keyed "x", a1 pairs with b and a2 stays unpaired.
                        index2.Remove(key1);
                        var item2 = items2[k];

                        items1[j] = null;
                        items2[k] = null;

                        yield return new ObjectPair<TItem>(item1, item2);
                    }
                }
            }

            foreach (var obj in items1.Where(i => i != null))
                yield return new ObjectPair<TItem>(obj, null);

            foreach (var obj in items2.Where(i => i != null))
                yield return new ObjectPair<TItem>(null, obj);
        }
    }
}
