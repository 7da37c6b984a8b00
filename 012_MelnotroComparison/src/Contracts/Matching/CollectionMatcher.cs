/*
 * Base class for pairing the items of two collections into ObjectPairs, where a null side means
 * the item exists in only one collection. Match handles a null or empty side itself and calls
 * DoMatch only when both sides have items.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Comparison.Helpers;
using RT_LoggerInterfaces;

namespace Melnotro.Comparison.Contracts.Matching
{
    public abstract class CollectionMatcher<TItem>
        where TItem : class
    {
        public CollectionMatcher(ILogger logger)
        {
            Logger = logger;
        }

        protected ILogger Logger { get; }

        public IEnumerable<ObjectPair<TItem>> Match(IEnumerable<TItem> collection1, IEnumerable<TItem> collection2)
        {
            if (collection1.IsNullOrEmpty() && collection2.IsNullOrEmpty())
                return Enumerable.Empty<ObjectPair<TItem>>();

            // Every item of the second collection becomes an addition, paired with null on the
            // first side.
            if (collection1.IsNullOrEmpty())
                return collection2.Select(i => new ObjectPair<TItem>(null, i));

            if (collection2.IsNullOrEmpty())
                return collection1.Select(i => new ObjectPair<TItem>(i, null));

            return DoMatch(collection1, collection2);
        }

        protected abstract IEnumerable<ObjectPair<TItem>> DoMatch(IEnumerable<TItem> collection1,
            IEnumerable<TItem> collection2);
    }
}
