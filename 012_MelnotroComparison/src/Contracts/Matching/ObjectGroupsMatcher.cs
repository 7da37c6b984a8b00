/*
 * Matches two item collections in two stages. Items are first bucketed by a group key, then items
 * in groups sharing a key are paired by an ObjectListsMatcher using that group's matching methods.
 * Groups present on only one side yield unpaired items. The sequence is built lazily, so grouping
 * and matching run only when it is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RT_LoggerInterfaces;

namespace Melnotro.Comparison.Contracts.Matching
{
    public class ObjectGroupsMatcher<TItem, TGroup> : CollectionMatcher<TItem>
        where TItem : class
    {
        private readonly Func<TItem, TGroup> getGroupKey;
        private readonly Func<TGroup, IMatchingMethodsProvider> getMatchingMethodsProvider;

        public ObjectGroupsMatcher(Func<TItem, TGroup> getGroupKey,
            Func<TGroup, IMatchingMethodsProvider> getMatchingMethodsProvider, ILogger logger)
            : base(logger)
        {
            this.getGroupKey = getGroupKey;
            this.getMatchingMethodsProvider = getMatchingMethodsProvider;
        }

        private IEnumerable<ObjectPair<TItem>>
            MatchGroups(IEnumerable<TItem> group1, IEnumerable<TItem> group2, IMatchingMethodsProvider methodsProvider)
        {
            // With no matching methods for a group, nothing is paired: first-side items come out
            // as removals, then second-side items as additions.
            if (methodsProvider == null)
                return group1.Select(i1 => new ObjectPair<TItem>(i1, null))
                    .Concat(group2.Select(i2 => new ObjectPair<TItem>(null, i2)));

            var matcher = new ObjectListsMatcher<TItem>(methodsProvider, Logger);
            return matcher.Match(group1, group2);
        }

        private Dictionary<TGroup, TItem[]> GroupList(IEnumerable<TItem> list)
        {
            // The group key must not be null: GroupBy accepts a null key, but ToDictionary throws
            // on one.
            return list.GroupBy(i => getGroupKey(i)).ToDictionary(g => g.Key, g => g.ToArray());
        }

        protected override IEnumerable<ObjectPair<TItem>> DoMatch(IEnumerable<TItem> list1, IEnumerable<TItem> list2)
        {
            var groups1 = GroupList(list1);
            var groups2 = GroupList(list2);

            foreach (var group1 in groups1)
            {
                TItem[] group2;
                if (groups2.TryGetValue(group1.Key, out group2))
                {
                    Logger.Debug($"Matching: match found for group \"{group1.Key}\"");
                    // Removing the matched group leaves groups2 holding only second-side groups
                    // that had no partner.
                    groups2.Remove(group1.Key);
                    var matchMethods = getMatchingMethodsProvider(group1.Key);
                    foreach (var pair in MatchGroups(group1.Value, group2, matchMethods))
                        yield return pair;
                }
                else
                {
                    Logger.Debug($"Matching: match NOT found for group \"{group1.Key}\"");
                    foreach (var i1 in group1.Value)
                        yield return new ObjectPair<TItem>(i1, null);
                }
            }

            // For groups1 {A, B} and groups2 {B, C}, only C remains here. Its items come out as
            // additions, after A's removals and B's matched pairs.
            foreach (var group2 in groups2)
            {
                Logger.Debug($"Matching: match NOT found for group \"{group2.Key}\"");
                foreach (var i2 in group2.Value)
                    yield return new ObjectPair<TItem>(null, i2);
            }
        }
    }
}
